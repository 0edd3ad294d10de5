// Stand-in for the Unity engine (not Unity's code): objects, game objects and components. A
// destroyed object compares equal to null, as in Unity; Player keeps the scene and its lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return Player.Instantiate(original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Player.Instantiate(original, position, rotation);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Player.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }

        public override string ToString() { return name; }
    }

    public enum PrimitiveType { Cube }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (ReferenceEquals(ownTransform.parent, null) || ownTransform.parent.gameObject.activeInHierarchy); }
        }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Player.components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (activeInHierarchy) Player.Awake(c);
            return c;
        }

        public void SetActive(bool value)
        {
            active = value;
            Player.Wake(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Depth first, this object first; objects that are not active are left out, as in Unity.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            if (activeInHierarchy) Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> found) where T : Component
        {
            if (!g.active) return;
            foreach (Component c in g.components)
            {
                if (c is T) found.Add((T)c);
            }
            foreach (Transform child in g.ownTransform.children) Collect(child.gameObject, found);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) received |= Player.Call((MonoBehaviour)c, methodName);
            }
            // A missing receiver throws here. Unity's SendMessage, with its default options, logs
            // an error and carries on.
            if (!received) throw new InvalidOperationException("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // The primitive gets only a MeshRenderer here. Unity's CreatePrimitive also adds a
            // MeshFilter and a collider, a BoxCollider for a cube.
            GameObject g = new GameObject(type.ToString());
            g.AddComponent<MeshRenderer>();
            return g;
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Only an exact name match counts here. Unity's Find also accepts a path with '/'
            // separators and searches down the hierarchy.
            foreach (Component c in Player.components)
            {
                if (c is Transform && c.gameObject.name == name && c.gameObject.activeInHierarchy) return c.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        /// <summary>
        /// A field-by-field copy for Instantiate, not yet awake.
        /// </summary>
        internal virtual Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield, then once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }

        public static void print(object message) { Debug.Log(message); }

        internal void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (destroyed) return;
                if (c.Due) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal override Component Copy()
        {
            MonoBehaviour m = (MonoBehaviour)base.Copy();
            m.coroutines = new List<Coroutine>();
            return m;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal bool done;
        int resumeFrame;
        double resumeTime;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        internal bool Due { get { return !done && Player.frame >= resumeFrame && Player.time >= resumeTime - 1e-6; } }

        internal void Advance()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            // Only WaitForSeconds delays by time here. Any other yielded value, including a
            // Coroutine from StartCoroutine, resumes on the next frame, whereas Unity waits for a
            // yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeFrame = Player.frame + 1;
            resumeTime = Player.time + (wait != null ? wait.seconds : 0);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

// Stand-in for the Unity engine (not Unity's code): time, input, logging, quitting, resources, and
// Player, the part of Unity that plays a scene: frame by frame in simulated time, with no window
// and no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get { return Player.FrameTime; } }
        public static float fixedDeltaTime { get { return Player.FixedStep; } }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)Player.time; } }
    }

    public enum KeyCode { Space = 32 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Player.keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void Quit() { Player.quitCalled = true; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> objects = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object found;
            return objects.TryGetValue(path, out found) ? found : null;
        }
    }

    /// <summary>
    /// The host's part, not Unity API. Each frame, as in Unity: Start for what has not started,
    /// FixedUpdate with the physics step, Update, coroutines, LateUpdate, then the Destroys due.
    /// A script's exception is not caught: it leaves the step.
    /// </summary>
    public static class Player
    {
        public const float FrameTime = 1f / 60f;
        internal const float FixedStep = 0.02f;

        internal static readonly List<Component> components = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static double time;
        static double fixedTime;
        internal static int frame;
        internal static bool quitCalled;

        /// <summary>
        /// The key reads as pressed during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        /// <summary>
        /// What Resources.Load(path) hands back.
        /// </summary>
        public static void AddResource(string path, Object obj) { Resources.objects[path] = obj; }

        /// <summary>
        /// Plays until the seconds have passed or Application.Quit was called; true if it was.
        /// </summary>
        public static bool Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (!quitCalled && time < end) Step();
            return quitCalled;
        }

        /// <summary>
        /// Drops the whole scene, and sets time, input and the quit flag back, for a new scene.
        /// </summary>
        public static void Clear()
        {
            foreach (Component c in components) c.destroyed = c.gameObject.destroyed = true;
            components.Clear();
            pendingDestroys.Clear();
            Resources.objects.Clear();
            keysDown.Clear();
            keysNext.Clear();
            time = fixedTime = 0;
            frame = 0;
            quitCalled = false;
            Time.deltaTime = Time.time = 0;
            Random.Reset();
        }

        public static void Step()
        {
            frame++;
            time += FrameTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            Time.deltaTime = FrameTime;
            Time.time = (float)time;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            while (fixedTime + FixedStep <= time + 1e-6)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Time.time = (float)fixedTime;
                Each("FixedUpdate");
                foreach (Rigidbody body in components.OfType<Rigidbody>().ToArray())
                {
                    if (!body.destroyed && body.gameObject.activeInHierarchy) body.Step(FixedStep);
                }
            }
            Time.deltaTime = FrameTime;
            Time.time = (float)time;
            Each("Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.RunCoroutines();
            }
            Each("LateUpdate");
            DestroyDue();
        }

        static MonoBehaviour[] Behaviours() { return components.OfType<MonoBehaviour>().ToArray(); }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, method);
            }
        }

        /// <summary>
        /// Calls the script's method of that name with no parameters, public or not; false if it has none.
        /// </summary>
        internal static bool Call(MonoBehaviour b, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(b.GetType(), name);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            if (method == null) return false;
            method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            return true;
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake");
        }

        /// <summary>
        /// Wakes what has not woken yet in an object that is now active in the hierarchy, and below it.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) Awake(c);
            foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = CopyTree(source, null);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(source.name);
            g.active = source.active;
            g.transform.CopyPose(source.transform, parent);
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) g.Attach(c.Copy());
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform);
            return g;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj) pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void DestroyDue()
        {
            KeyValuePair<Object, double>[] due;
            while ((due = pendingDestroys.Where(p => p.Value <= time + 1e-6).ToArray()).Length > 0)
            {
                pendingDestroys.RemoveAll(p => p.Value <= time + 1e-6);
                foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
            }
        }

        /// <summary>
        /// An object goes with its children and its components, each script's OnDestroy called.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject)
            {
                GameObject g = (GameObject)obj;
                DestroyTree(g);
                g.transform.Detach();
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                Remove(c);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in g.components.ToArray()) Remove(c);
            g.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c is MonoBehaviour) Call((MonoBehaviour)c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }
    }
}

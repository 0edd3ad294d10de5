// Stand-in for the Unity engine (not Unity's code): renderers, materials, textures, cameras, audio,
// particles and physics. Nothing is drawn or heard: each keeps the state the scripts set, so the
// host or a test can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;
        Material ownMaterial;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
            set { ownMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        Color spriteColor = Color.white;

        public Color color { get { return spriteColor; } set { spriteColor = value; } }
    }

    public class Material : Object
    {
        Color materialColor = Color.white;

        public Color color { get { return materialColor; } set { materialColor = value; } }
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// An x or y out of range here reads from another row or throws. Unity instead clamps or
        /// repeats such coordinates according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
    }

    public class RenderTexture : Texture
    {
        bool created;

        /// <summary>
        /// The depth argument is ignored in this stub, unlike Unity, which uses it for the depth
        /// buffer's bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public bool enableRandomWrite { get; set; }
        public bool Create() { return created = true; }
        public void Release() { created = false; }
        public bool IsCreated() { return created; }
    }

    /// <summary>
    /// Stands in for the GPU: draws nothing, keeps the values, textures and the last dispatch it was
    /// given. The host names the kernels the .compute asset would hold.
    /// </summary>
    public class ComputeShader : Object
    {
        readonly List<string> kernels;
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public readonly Dictionary<string, Vector2> vectors = new Dictionary<string, Vector2>();
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public int dispatchCount;
        public int[] lastDispatch;

        public ComputeShader(params string[] kernelNames) { kernels = new List<string>(kernelNames); }

        public int FindKernel(string name)
        {
            int index = kernels.IndexOf(name);
            if (index < 0) throw new ArgumentException("Kernel '" + name + "' not found");
            return index;
        }

        public void SetFloat(string name, float val) { floats[name] = val; }
        public void SetInt(string name, int val) { ints[name] = val; }
        public void SetVector(string name, Vector2 val) { vectors[name] = val; }
        public void SetTexture(int kernelIndex, string name, Texture texture) { textures[kernels[kernelIndex] + "." + name] = texture; }

        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
        {
            lastDispatch = new int[] { kernelIndex, threadGroupsX, threadGroupsY, threadGroupsZ };
            dispatchCount++;
        }
    }

    public enum CameraClearFlags { Skybox = 1, Nothing = 4 }

    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float depth;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        /// <summary>
        /// The first camera made that still lives.
        /// </summary>
        public static Camera main
        {
            get
            {
                // Any Camera component counts here, whatever its tag or enabled state. In Unity,
                // Camera.main is the first enabled camera tagged MainCamera.
                foreach (Component c in Player.components)
                {
                    if (c is Camera) return (Camera)c;
                }
                return null;
            }
        }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true forever once Play is called. In Unity it turns false when playback
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Collider : Component
    {
        bool isEnabled = true;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class HingeJoint : Component { }

    /// <summary>
    /// A body of mass one. At each fixed step, unless it is kinematic or held by a HingeJoint on its
    /// object, its forces (and gravity) go into its velocities, and its velocities move its transform.
    /// </summary>
    public class Rigidbody : Component
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        Vector3 force, torque;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 f) { force = force + f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 t) { torque = torque + t; }

        internal void Step(float dt)
        {
            Vector3 f = force, t = torque;
            force = torque = Vector3.zero;
            if (isKinematic || GetComponent<HingeJoint>() != null) return;
            velocity = velocity + (useGravity ? f + gravity : f) * dt;
            angularVelocity = angularVelocity + t * dt;
            transform.position = transform.position + velocity * dt;
            float spin = angularVelocity.magnitude;
            if (spin > 0) transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }
}

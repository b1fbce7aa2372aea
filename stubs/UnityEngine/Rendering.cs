// Stands in for Unity's rendering, camera, light, particle, legacy animation and audio classes: holders that keep what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        internal readonly int width, height, depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // Every name is known: the same Shader object for the same name.
        public static Shader Find(string name)
        {
            // Shader.Find in Unity gives null for a shader it cannot find; this stub never does.
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal Material() { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        public void SetColor(string propertyName, Color color) { properties["c:" + propertyName] = color; }
        public Color GetColor(string propertyName) { return Get("c:" + propertyName, new Color(0f, 0f, 0f, 0f)); }

        public void SetFloat(string propertyName, float value) { properties["f:" + propertyName] = value; }
        public float GetFloat(string propertyName) { return Get("f:" + propertyName, 0f); }

        public void SetTexture(string propertyName, Texture texture) { properties["t:" + propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>("t:" + propertyName, null); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { properties["o:" + propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get("o:" + propertyName, new Vector2(0f, 0f)); }

        T Get<T>(string key, T fallback)
        {
            object v;
            return properties.TryGetValue(key, out v) ? (T)v : fallback;
        }
    }

    public class Renderer : Component
    {
        Material _material;
        Material[] _materials;

        // One material per renderer, made on first use.
        public Material material
        {
            get
            {
                if (_material == null) _material = new Material();
                return _material;
            }
            set { _material = value; }
        }

        public Material sharedMaterial
        {
            // In Unity sharedMaterial is the shared asset and material a copy made for this
            // renderer; here both are the same object, so a change through either shows in both.
            get { return material; }
            set { material = value; }
        }

        public Material[] materials
        {
            get { return _materials ?? new Material[] { material }; }
            set { _materials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        internal readonly List<Vector3> positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public float time { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] normals { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // A perspective camera over the whole screen; a viewport point is (0..1, 0..1, distance in front of the camera).
        Vector3 ViewportDirection(float vx, float vy)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = Screen.width / (float)Screen.height;
            return new Vector3((vx * 2f - 1f) * tanHalf * aspect, (vy * 2f - 1f) * tanHalf, 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * ViewportDirection(position.x / Screen.width, position.y / Screen.height));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (ViewportDirection(position.x, position.y) * position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, 0f);
            float tanHalf = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = Screen.width / (float)Screen.height;
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1f) * 0.5f, (local.y / (local.z * tanHalf) + 1f) * 0.5f, local.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        internal bool playing;

        public float startDelay { get; set; }
        public float startSize { get; set; } = 1f;
        public float playbackSpeed { get; set; } = 1f;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Does nothing here; Unity's Clear removes the particles already emitted.
        /// </summary>
        public void Clear() { }
    }

    public class AnimationState
    {
        internal readonly string name;

        internal AnimationState(string name) { this.name = name; }

        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; }   // the clip's length: the host sets it, since no clip asset is loaded
    }

    // Legacy animation: Play marks the clip playing (clips loop; nothing ends them).
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        internal string playingClip;

        public bool isPlaying { get { return playingClip != null; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(name);
                return s;
            }
        }

        public bool Play() { return Play(""); }

        public bool Play(string animation)
        {
            playingClip = animation;
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    // Play marks it playing until Stop.
    public class AudioSource : Behaviour
    {
        internal bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}

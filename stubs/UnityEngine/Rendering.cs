// Stand-in for UnityEngine (Unity engine): materials, renderers, textures, camera, particles, animator, audio; no pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public bool enableInstancing;

        public Material(string name = "Material")
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            colors = new Dictionary<string, Color>(source.colors);
            mainTexture = source.mainTexture;
            enableInstancing = source.enableInstancing;
        }

        public void SetFloat(string n, float v) { floats[n] = v; }
        public float GetFloat(string n) { floats.TryGetValue(n, out float v); return v; }
        public void SetVector(string n, Vector4 v) { vectors[n] = v; }
        public Vector4 GetVector(string n) { vectors.TryGetValue(n, out Vector4 v); return v; }
        public void SetColor(string n, Color v) { colors[n] = v; }
        public Color GetColor(string n) { colors.TryGetValue(n, out Color v); return v; }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetColor(string n, Color v) { colors[n] = v; }
        public Color GetColor(string n) { colors.TryGetValue(n, out Color v); return v; }
        public void SetFloat(string n, float v) { floats[n] = v; }
        public float GetFloat(string n) { floats.TryGetValue(n, out float v); return v; }
        public void Clear() { colors.Clear(); floats.Clear(); }

        internal void CopyTo(MaterialPropertyBlock dest)
        {
            dest.colors = new Dictionary<string, Color>(colors);
            dest.floats = new Dictionary<string, float>(floats);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_SharedMaterial;
        bool ownsMaterial;
        MaterialPropertyBlock block;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; ownsMaterial = false; }
        }

        public Material material
        {
            get
            {
                if (!ownsMaterial && m_SharedMaterial != null)
                {
                    m_SharedMaterial = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; ownsMaterial = true; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            properties.CopyTo(block);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (block != null) block.CopyTo(dest);
            else dest.Clear();
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public string content = "";
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; }
        public Rect rect { get; }
        public Vector4 border { get; }

        public Sprite(Texture2D texture, Rect rect, Vector4 border)
        {
            this.texture = texture;
            this.rect = rect;
            this.border = border;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// No pixels are drawn: dest.content becomes the material name wrapped around the source
        /// content, or just the source content without a material. A null dest does nothing here,
        /// whereas Unity's Blit then renders to the screen.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            if (dest == null) return;
            string s = source != null ? source.content : "";
            dest.content = mat != null ? mat.name + "(" + s + ")" : s;
        }
    }

    public class Camera : Behaviour
    {
        const int W = 1920, H = 1080;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        RenderTexture screen;

        /// <summary>
        /// Screen size is fixed at 1920×1080 here, whereas Unity reports the camera's actual pixel
        /// size.
        /// </summary>
        public int pixelWidth { get { return W; } }
        public int pixelHeight { get { return H; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.All<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        Vector3 Local(Vector3 p, float z)
        {
            float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = (float)W / H;
            return new Vector3((2f * p.x / W - 1f) * aspect * t * z, (2f * p.y / H - 1f) * t * z, z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position, transform.rotation * Local(pos, 1f).normalized);
        }

        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            return transform.position + transform.rotation * Local(pos, pos.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector3 unit = Local(new Vector3(W, H, 0f), 1f);
            return new Vector3((l.x / l.z / unit.x + 1f) * W / 2f, (l.y / l.z / unit.y + 1f) * H / 2f, l.z);
        }

        internal static void HostRender()
        {
            foreach (Camera cam in Host.All<Camera>().ToList())
            {
                if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                RenderTexture src = new RenderTexture(W, H, 24) { content = "frame " + Host.FrameCount };
                RenderTexture dest = cam.targetTexture;
                if (dest == null) dest = cam.screen ?? (cam.screen = new RenderTexture(W, H, 24));
                bool any = false;
                foreach (MonoBehaviour b in cam.gameObject.GetComponents<MonoBehaviour>())
                {
                    if (b != null && b.enabled && Host.Invoke(b, "OnRenderImage", src, dest)) any = true;
                }
                if (!any) dest.content = src.content;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public float startRotation;
        bool playing;

        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// Play and Stop only flip isPlaying, and unlike Unity no particles are emitted.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class AnimEvent
        {
            public string trigger, method;
            public float delay;
        }

        class Pending
        {
            public string trigger, method;
            public float left;
        }

        [SerializeField] List<AnimEvent> events = new List<AnimEvent>();
        List<Pending> pending = new List<Pending>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void AddEvent(string trigger, string method, float delay)
        {
            events.Add(new AnimEvent { trigger = trigger, method = method, delay = delay });
        }

        /// <summary>
        /// Unlike Unity, no state machine runs. Each event added with AddEvent for this trigger is
        /// queued, and HostFrame later clears the trigger and sends the event's method by
        /// SendMessage once its delay has passed.
        /// </summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
            foreach (AnimEvent e in events)
                if (e.trigger == name) pending.Add(new Pending { trigger = name, method = e.method, left = e.delay });
        }

        public void ResetTrigger(string name) { bools[name] = false; }
        public void SetBool(string name, bool v) { bools[name] = v; }
        public bool GetBool(string name) { bools.TryGetValue(name, out bool v); return v; }
        public void SetFloat(string name, float v) { floats[name] = v; }
        public float GetFloat(string name) { floats.TryGetValue(name, out float v); return v; }

        public void SetFloat(string name, float v, float dampTime, float deltaTime)
        {
            float cur = GetFloat(name);
            floats[name] = dampTime <= 0f ? v : cur + (v - cur) * Math.Min(1f, deltaTime / dampTime);
        }

        internal static void HostFrame()
        {
            float dt = Time.deltaTime;
            foreach (Animator a in Host.All<Animator>().ToList())
            {
                if (a == null || !a.enabled || !a.gameObject.activeInHierarchy || a.pending.Count == 0) continue;
                foreach (Pending p in a.pending.ToList())
                {
                    p.left -= dt;
                    if (p.left > 0f) continue;
                    a.pending.Remove(p);
                    a.bools[p.trigger] = false;
                    a.gameObject.SendMessage(p.method);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        bool playing;

        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// Play only sets isPlaying, which stays true until Stop, while Unity's AudioSource stops
        /// reporting isPlaying when a clip ends.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        // Plays the clip from a new object at that point, so the sound outlives its caller.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            // The one-shot object is never destroyed here, whereas Unity removes it once the clip
            // finishes.
            var one = new GameObject("One shot audio").AddComponent<AudioSource>();
            one.transform.position = position;
            one.clip = clip;
            one.Play();
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        public static Vector4 GetInnerUV(Sprite s)
        {
            float w = s.texture.width, h = s.texture.height;
            Rect r = s.rect;
            Vector4 b = s.border;
            return new Vector4((r.x + b.x) / w, (r.y + b.y) / h, (r.x + r.width - b.z) / w, (r.y + r.height - b.w) / h);
        }
    }
}

namespace UnityEngine.Audio
{
    class AudioMixerPlaceholder { }
}

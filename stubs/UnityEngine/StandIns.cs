// stand-in for Unity's rendering, GUI, audio, animation, physics and platform classes: plain holders that keep what they are given and draw or play nothing
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- rendering ----
    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();
        internal Renderer m_owner;

        public Material() { }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name; shader = source.shader; renderQueue = source.renderQueue;
            foreach (var p in source.m_colors) m_colors[p.Key] = p.Value;
            foreach (var p in source.m_floats) m_floats[p.Key] = p.Value;
            foreach (var p in source.m_vectors) m_vectors[p.Key] = p.Value;
            foreach (var p in source.m_textures) m_textures[p.Key] = p.Value;
            foreach (var p in source.m_offsets) m_offsets[p.Key] = p.Value;
            foreach (var p in source.m_scales) m_scales[p.Key] = p.Value;
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        // a blank material is untinted: a colour never set reads as white
        public void SetColor(string property, Color value) { m_colors[property] = value; }
        public Color GetColor(string property) { return m_colors.TryGetValue(property, out Color c) ? c : new Color(1, 1, 1, 1); }
        public void SetFloat(string property, float value) { m_floats[property] = value; }
        public float GetFloat(string property) { return m_floats.TryGetValue(property, out float f) ? f : 0f; }
        public void SetVector(string property, Vector4 value) { m_vectors[property] = value; }
        public Vector4 GetVector(string property) { return m_vectors.TryGetValue(property, out Vector4 v) ? v : Vector4.zero; }
        public void SetTexture(string property, Texture value) { m_textures[property] = value; }
        public Texture GetTexture(string property) { return m_textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetTextureOffset(string property, Vector2 value) { m_offsets[property] = value; }
        public Vector2 GetTextureOffset(string property) { return m_offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string property, Vector2 value) { m_scales[property] = value; }
        public Vector2 GetTextureScale(string property) { return m_scales.TryGetValue(property, out Vector2 v) ? v : Vector2.one; }
        /// <summary>
        /// Always returns true and does nothing, unlike Unity, where SetPass activates the given
        /// shader pass for drawing and can return false.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled { get; set; } = true;
        // like Unity: material gives this renderer its own copy of the shared material the first time it is asked for
        public Material material
        {
            get { if (m_material == null || m_material.m_owner != this) { m_material = new Material(m_material) { m_owner = this }; } return m_material; }
            set { m_material = value; if (value != null) value.m_owner = this; }
        }
        public Material sharedMaterial
        {
            get { if (m_material == null) m_material = new Material(); return m_material; }
            set { m_material = value; }
        }
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        byte[] m_bytes;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
        public TextureFormat format { get; private set; } = TextureFormat.ARGB32;
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (m_pixels == null || m_pixels.Length != width * height) m_pixels = new Color[width * height];
            m_pixels[y * width + x] = color;
        }
        public Color GetPixel(int x, int y)
        {
            if (m_pixels == null || m_pixels.Length != width * height || width == 0 || height == 0) return new Color(0, 0, 0, 0);
            x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1);
            return m_pixels[y * width + x];
        }
        /// <summary>
        /// Does nothing here, unlike Unity, which uploads the pixel changes to the graphics card.
        /// GetPixel reads the pixels kept in memory, so it works with or without Apply.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        // keeps the bytes; takes the size from a PNG or JPEG header, as the decoded image would have it
        public bool LoadImage(byte[] data)
        {
            // Pixels are never decoded: after a load, GetPixel gives transparent black until
            // SetPixel fills them. Unity decodes the image into the texture's pixels.
            if (data == null) return false;
            m_bytes = (byte[])data.Clone();
            m_pixels = null;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return true;
            }
            for (int i = 2; data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length; i += 2 + (data[i + 2] << 8 | data[i + 3]))
            {
                if (data[i] != 0xFF) break;
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
                {
                    height = data[i + 5] << 8 | data[i + 6];
                    width = data[i + 7] << 8 | data[i + 8];
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Hands back the bytes last given to LoadImage, JPEG included, or an empty array. Unity
        /// encodes the texture's current pixels as PNG, so SetPixel changes never show up in this
        /// stub's output.
        /// </summary>
        public byte[] EncodeToPNG() { return m_bytes != null ? (byte[])m_bytes.Clone() : new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh mesh { get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; } set { m_mesh = value; } }
    }

    public class Font : Object { }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }

    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = new Color(1, 1, 1, 1);
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // ---- camera and light ----
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();
        public Camera() { s_cameras.Add(this); }
        // the first live camera tagged MainCamera (else any live camera); with none, one is made as the scene would have held it
        public static Camera main
        {
            get
            {
                s_cameras.RemoveAll(c => c == null);
                Camera any = null;
                foreach (Camera c in s_cameras)
                {
                    if (c.gameObject == null) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (any == null) any = c;
                }
                if (any != null) return any;
                // Unity returns null when no enabled camera is tagged MainCamera. This stub falls
                // back to an untagged camera, and with none at all it creates a tagged one.
                GameObject g = new GameObject("Main Camera") { tag = "MainCamera" };
                return g.AddComponent<Camera>();
            }
        }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float far { get; set; } = 1000f;
        // screen mapping: orthographic, looking along +z, orthographicSize world units from the screen's centre to its top edge
        public float orthographicSize { get; set; } = 1f;
        Vector3 Eye { get { return transform != null ? transform.position : Vector3.zero; } }
        float UnitsPerPixel { get { return 2f * orthographicSize / Math.Max(1, Screen.height); } }
        /// <summary>
        /// Uses a fixed orthographic mapping that ignores fieldOfView and the camera's rotation.
        /// Unity projects through the camera's own projection, which is perspective unless it is
        /// set to orthographic. Example: with Screen.height 600 and orthographicSize 1, each pixel
        /// is 2/600 units, so a point 1 unit right of the eye lands 300 pixels right of the
        /// screen's centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 e = Eye;
            float u = UnitsPerPixel;
            return new Vector3((position.x - e.x) / u + Screen.width * 0.5f, (position.y - e.y) / u + Screen.height * 0.5f, position.z - e.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 e = Eye;
            float u = UnitsPerPixel;
            return new Vector3((position.x - Screen.width * 0.5f) * u + e.x, (position.y - Screen.height * 0.5f) * u + e.y, position.z + e.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray always points along +z, whatever the camera's rotation. Unity aims it
            // through the screen point using the camera's orientation and projection.
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    // ---- GUI ----
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public class GUIText : Behaviour
    {
        Material m_material;
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Material material { get { if (m_material == null) m_material = new Material(); return m_material; } set { m_material = value; } }
    }

    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_kind;
        internal readonly float m_value;
        internal GUILayoutOption(string kind, float value) { m_kind = kind; m_value = value; }
    }

    public static class GUILayout
    {
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption("MinWidth", width); }
        public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption("MaxWidth", width); }
        public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption("MinHeight", height); }
        public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption("MaxHeight", height); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { Loop.Labels.Add(text); }
        // pressed and typed by the start or a test through Loop.Press and Loop.Type
        public static bool Button(string text, params GUILayoutOption[] options) { return Loop.s_pressed.Remove(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return Loop.s_typed.Count > 0 ? Loop.s_typed.Dequeue() : text; }
    }

    // ---- audio ----
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pan { get; set; }
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        // the play position runs on the player's clock while the source plays, holds while paused, goes back to 0 on Stop
        float m_time, m_since;
        public float time { get { return isPlaying ? m_time + Time.realtimeSinceStartup - m_since : m_time; } set { m_time = value; m_since = Time.realtimeSinceStartup; } }
        /// <summary>
        /// Converts at a fixed 44100 samples a second. Unity uses the clip's own frequency, so a
        /// clip at any other rate gives different sample counts here.
        /// </summary>
        public int timeSamples { get { return (int)(time * 44100); } set { time = value / 44100f; } }
        public bool isPlaying { get; private set; }
        public void Play() { if (!isPlaying) time = m_time; isPlaying = true; }
        public void Pause() { m_time = time; isPlaying = false; }
        public void Stop() { isPlaying = false; m_time = 0; }
    }

    // ---- particles and animation ----
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public Vector3 worldVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
        public float emitterVelocityScale { get; set; } = 0.05f;
        /// <summary>
        /// Always 0, and Emit adds nothing. Unity's emitter reports and spawns live particles.
        /// </summary>
        public int particleCount { get { return 0; } }
        public void Emit() { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationPlayMode { Stop, Queue, Mix }
    public enum QueueMode { CompleteOthers, PlayNow }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    // plays nothing: a looping animation plays until stopped, any other is over once its clip's length has passed
    public class AnimationState { public string name { get; set; } }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        bool m_playing;
        float m_start, m_length;
        string m_name;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool animateOnlyIfVisible { get; set; } = true;
        public bool isPlaying { get { return m_playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || Time.time - m_start < m_length); } }
        void Begin(string name)
        {
            m_playing = true;
            m_start = Time.time;
            m_name = name ?? clip?.name;
            m_length = clip != null && (name == null || clip.name == name) ? clip.length : 0f;
        }
        public bool Play() { Begin(null); return true; }
        public bool Play(string animation, AnimationPlayMode mode) { Begin(animation); return true; }
        public void PlayQueued(string animation, QueueMode queue) { if (!isPlaying) Begin(animation); }
        public void CrossFade(string animation, float fadeLength) { Begin(animation); }
        public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { if (!isPlaying) Begin(animation); }
        public void Rewind() { m_start = Time.time; }
        public void Stop() { m_playing = false; }
        public bool IsPlaying(string name) { return isPlaying && m_name == name; }
        // the states of its clips: the stand-in keeps only the one last played
        public System.Collections.IEnumerator GetEnumerator() { if (m_name != null) yield return new AnimationState { name = m_name }; }
    }

    // ---- physics: nothing to hit ----
    public class Collider : Component
    {
        // a unit box on the object, scaled with it
        public Bounds bounds
        {
            get
            {
                if (transform == null) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Never hits, and RaycastAll is always empty, even where colliders exist. Unity tests the
        /// ray against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
    }

    // ---- platform ----
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        public static void Vibrate() { }
        /// <summary>
        /// Returns true at once and shows nothing. In Unity the call plays the movie full screen.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
    }

    // the stand-in's pack format: a zip whose entries are the assets, each named as it is loaded, its kind from its extension
    // (text when it has none: a chart; .mp3 an audio clip, left blank)
    public class AssetBundle : Object
    {
        public readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static AssetBundle Read(byte[] bytes, string name)
        {
            AssetBundle bundle = new AssetBundle { name = name };
            try
            {
                using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(bytes)))
                    foreach (System.IO.Compression.ZipArchiveEntry entry in zip.Entries)
                    {
                        System.IO.MemoryStream data = new System.IO.MemoryStream();
                        using (System.IO.Stream stream = entry.Open()) stream.CopyTo(data);
                        Object asset = Resources.Make(entry.Name, null, data.ToArray());
                        bundle.assets[asset.name] = asset;
                    }
            }
            catch (System.IO.InvalidDataException) { return null; }
            return bundle;
        }
        public bool Contains(string name) { return assets.ContainsKey(name); }
        public Object Load(string name) { return assets.TryGetValue(name, out Object o) ? o : null; }
        // the asset the bundle was built around: the one named as the bundle, else its first
        public Object mainAsset { get { if (assets.TryGetValue(name, out Object o)) return o; foreach (Object a in assets.Values) return a; return null; } }
        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
    }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }

    public class Gyroscope { }

    public struct NetworkPlayer { }

    // the on-screen keyboard: the first text typed on a frame (Loop.TypeText) goes into the open keyboard, which the user then closes as done
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard s_open;
        public static bool hideInput { get; set; }
        public static TouchScreenKeyboard Open(string text, Enum keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            return s_open = new TouchScreenKeyboard { text = text ?? "", active = true };
        }
        internal static void Type(Queue<string> typed)
        {
            if (s_open != null && s_open.active && !s_open.done && typed.Count > 0) { s_open.text = typed.Dequeue(); s_open.done = true; }
        }
        public string text { get; set; } = "";
        public bool active { get; set; }
        public bool done { get; set; }
    }

    // a Java object on the device; each call goes to Handler (className, method, args) once something sets it, else does nothing
    public class AndroidJavaObject
    {
        public static Func<string, string, object[], object> Handler;
        public string className { get; private set; }
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { Handler?.Invoke(className, methodName, args ?? new object[0]); }
        // a static field: asked of Handler with null args; an object field not answered is a stand-in named className.fieldName
        public T GetStatic<T>(string fieldName)
        {
            object result = Handler?.Invoke(className, fieldName, null);
            if (result is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// stand-in for Unity's engine services (Time, Input, Screen, Application, Resources, WWW, SystemInfo, Debug): real behaviour on this machine
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += seconds;
            frameCount++;
        }
        internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; timeScale = 1f; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
        public int tapCount { get; internal set; }
    }
    public enum KeyCode { None, A, F, G, H, J, R, T, U, Y, UpArrow, DownArrow, RightArrow, LeftArrow, Home, Escape, Menu }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        static Touch[] m_touches = new Touch[0];
        static bool m_down, m_held, m_up;
        static readonly HashSet<KeyCode> m_keys = new HashSet<KeyCode>();
        public static Touch[] touches { get { return m_touches; } }
        public static int touchCount { get { return m_touches.Length; } }
        public static Touch GetTouch(int index) { return m_touches[index]; }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 ever reports a press here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && m_down; }
        public static bool GetMouseButton(int button) { return button == 0 && m_held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && m_up; }
        public static bool GetKeyDown(KeyCode key) { return m_keys.Contains(key); }
        public static Vector3 acceleration { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>Presses a key for the next frame (a test or the start hands it in).</summary>
        public static void PressKey(KeyCode key) { m_keys.Add(key); }

        // this frame's presses go down, last frame's come up
        internal static void Feed(List<Vector2> down, List<Vector2> up)
        {
            List<Touch> list = new List<Touch>();
            // Touches here only begin or end, with tapCount 1 and zero deltaPosition; Unity also
            // reports Moved and Stationary touches and real tap counts.
            if (down != null) list.AddRange(down.Select((p, i) => new Touch { fingerId = i, position = p, phase = TouchPhase.Began, tapCount = 1 }));
            if (up != null) list.AddRange(up.Select((p, i) => new Touch { fingerId = i, position = p, phase = TouchPhase.Ended, tapCount = 1 }));
            m_touches = list.ToArray();
            m_down = down != null;
            m_up = up != null && down == null;
            m_held = down != null;
            if (m_touches.Length > 0) mousePosition = new Vector3(m_touches[0].position.x, m_touches[0].position.y, 0);
            if (m_pressed) m_keys.Clear();
            m_pressed = m_keys.Count > 0;
        }
        static bool m_pressed;
        internal static void Reset() { m_touches = new Touch[0]; m_down = m_held = m_up = false; m_keys.Clear(); mousePosition = Vector3.zero; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        /// <summary>
        /// Only width and height change here; the fullscreen flag and refresh rate are ignored,
        /// which Unity applies.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { width = w; height = h; }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Korean, Unknown }
    public enum ThreadPriority { Low, BelowNormal, Normal, High, Lowest = Low, AboveNormal = High }

    public static class Application
    {
        static string m_dataPath = Path.Combine(Environment.CurrentDirectory, "data");
        /// <summary>The one data folder of this player (settable by the start or a test).</summary>
        public static string DataFolder { get { return m_dataPath; } set { m_dataPath = value; Directory.CreateDirectory(value); } }
        public static string persistentDataPath { get { Directory.CreateDirectory(m_dataPath); return m_dataPath; } }
        /// <summary>
        /// Here dataPath is the same writable folder as persistentDataPath; in Unity it is the
        /// game's own data folder.
        /// </summary>
        public static string dataPath { get { return persistentDataPath; } }
        public static string loadedLevelName { get { return Loop.LoadedScene; } }
        public static void LoadLevel(string name) { Loop.RequestScene(name, false); }
        public static void LoadLevelAdditive(string name) { Loop.RequestScene(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { return Loop.RequestScene(name, false); }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static void Quit() { Loop.QuitRequested = true; }
        /// <summary>
        /// Empty here: no file is written, while Unity saves a PNG of the screen.
        /// </summary>
        public static void CaptureScreenshot(string fileName) { }
        public static RuntimePlatform platform
        {
            // Always the desktop OS of this machine, never IPhonePlayer or Android, so
            // NativeToolkitBinding's native calls do not run here.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        public static SystemLanguage systemLanguage
        {
            // Only Korean or English here; Unity reports the device's language from a longer list.
            get { return System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
        }
        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>
        /// Fixed values here (0 and false); Unity reports the device's graphics hardware.
        /// </summary>
        public static int graphicsMemorySize { get { return 0; } }
        public static bool supportsImageEffects { get { return false; } }
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public static class Resources
    {
        /// <summary>A file under the data folder's Resources, or the game's own (shipped beside the program), when there is one (its kind from the extension),
        /// else a blank placeholder of the asked type; asked for no type, a missing resource is null, as in the player.</summary>
        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string file = new[] { Application.persistentDataPath, AppContext.BaseDirectory }
                .Select(root => Path.Combine(root, "Resources", Path.GetDirectoryName(path) ?? ""))
                .Where(Directory.Exists).SelectMany(dir => Directory.GetFiles(dir, Path.GetFileName(path) + ".*")).FirstOrDefault();
            if (file == null && type == null) return null;
            return Make(file ?? path, type, file == null ? null : File.ReadAllBytes(file));
        }
        // an asset of the asked type (else of its file's kind) holding the file's bytes; with no bytes, a blank placeholder
        internal static Object Make(string file, Type type, byte[] bytes)
        {
            if (type == null || type == typeof(Object))
                type = s_kinds.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out Type kind) ? kind : typeof(TextAsset);
            if (type == typeof(AssetBundle) && bytes != null) return AssetBundle.Read(bytes, Path.GetFileNameWithoutExtension(file));
            Object blank = type == typeof(GameObject) ? new GameObject { m_active = false, m_keep = true, m_placeholder = bytes == null } : (Object)Activator.CreateInstance(type);
            blank.name = Path.GetFileNameWithoutExtension(file);
            if (bytes != null && blank is TextAsset text) text.bytes = bytes;
            if (bytes != null && blank is Texture2D image) image.LoadImage(bytes);
            return blank;
        }
        static readonly Dictionary<string, Type> s_kinds = new Dictionary<string, Type> {
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) },
            { ".wav", typeof(AudioClip) }, { ".unity3d", typeof(AssetBundle) }, { ".prefab", typeof(GameObject) } };
        /// <summary>
        /// Empty here, so nothing is released; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        internal readonly List<Tuple<string, byte[], string>> m_binary = new List<Tuple<string, byte[], string>>();
        public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public void AddBinaryData(string name, byte[] data) { AddBinaryData(name, data, name); }
        public void AddBinaryData(string name, byte[] data, string fileName) { m_binary.Add(Tuple.Create(name, data, fileName)); }
        // url-encoded fields, or multipart when binary data is added
        internal HttpContent Content()
        {
            if (m_binary.Count == 0) return new FormUrlEncodedContent(m_fields);
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in m_fields) content.Add(new StringContent(f.Value), f.Key);
            foreach (Tuple<string, byte[], string> b in m_binary) content.Add(new ByteArrayContent(b.Item2), b.Item1, b.Item3);
            return content;
        }
    }

    /// <summary>A web request through HttpClient (file:// read from disk), done in the background.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task m_task;
        byte[] m_bytes;
        public string url { get; private set; }
        public string error { get; private set; }
        public ThreadPriority threadPriority { get; set; }
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) { m_bytes = File.ReadAllBytes(url.Substring(7)); return; }
                    HttpResponseMessage res = form == null ? await s_client.GetAsync(url) : await s_client.PostAsync(url, form.Content());
                    m_bytes = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; m_bytes = new byte[0]; }
            });
        }
        /// <summary>
        /// The version is ignored and nothing is cached here; Unity keeps downloaded bundles in its
        /// cache by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public bool isDone { get { return m_task.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1 here; Unity reports fractions while downloading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public byte[] bytes { get { m_task.Wait(); return m_bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        AssetBundle m_bundle;
        public AssetBundle assetBundle { get { if (m_bundle == null && error == null) m_bundle = AssetBundle.Read(bytes, Path.GetFileNameWithoutExtension(url)); return m_bundle; } }
        public void Dispose() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors print like plain logs here; Unity marks them with their level.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine(e); }
    }
}

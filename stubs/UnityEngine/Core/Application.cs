// Stand-in for Unity's UnityEngine.Application (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hugarian = Hungarian
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        static string s_persistentDataPath;
        static string s_defaultPath;
        static readonly List<string> s_screenshots = new List<string>();
        // a 1x1 blank PNG: nothing is drawn here
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

        // stand-in only: the last address OpenURL was given (nothing is opened here)
        public static string OpenedURL { get; private set; }

        /// <summary>
        /// These values are fixed here: always playing, never in the editor, always focused. Unity
        /// reports the real state, so isPlaying is false in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// This property is settable here and defaults to Android. In Unity it is read-only and
        /// gives the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "2017.4.0f1"; } }
        public static string identifier { get; set; } = "com.elsafen.planetwars";
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get; set; } = "PlanetWars";
        public static string companyName { get; set; } = "ElsaFen";
        /// <summary>
        /// Settable here; Unity reports both values from the device and they cannot be set.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static string dataPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "Cache"); }
        }

        // the env var UNITY_PERSISTENT_DATA_PATH (read again at Engine.Reset), else a fresh folder under the temp dir for this process
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(env))
                    {
                        if (s_defaultPath == null)
                            s_defaultPath = Path.Combine(Path.GetTempPath(), "unity-persistent-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
                        env = s_defaultPath;
                    }
                    Directory.CreateDirectory(env);
                    s_persistentDataPath = env.TrimEnd('/', '\\');
                }
                return s_persistentDataPath;
            }
        }

        public static event Action<string, string, LogType> logMessageReceived;

        public static event Action quitting;

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(text, stack, type);
        }

        internal static void ResetPaths() { s_persistentDataPath = null; s_screenshots.Clear(); }

        /// <summary>
        /// Here it only logs and raises quitting, and the process keeps running. Unity ends the
        /// player and ignores the call in the editor.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit()");
            var q = quitting;
            if (q != null) q();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL(" + url + ")");
            OpenedURL = url;
        }

        // as on a device, the file goes under persistentDataPath at the end of the frame
        [Obsolete]
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("Application.CaptureScreenshot(" + filename + ")");
            s_screenshots.Add(Path.Combine(persistentDataPath, filename));
        }

        /// <summary>
        /// Writes the fixed BlankPng bytes to every queued path, then empties the queue; Unity
        /// saves the rendered frame.
        /// </summary>
        internal static void WriteScreenshots()
        {
            foreach (string file in s_screenshots)
                File.WriteAllBytes(file, Convert.FromBase64String(BlankPng));
            s_screenshots.Clear();
        }

        [Obsolete]
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        [Obsolete]
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

        [Obsolete]
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
    }
}

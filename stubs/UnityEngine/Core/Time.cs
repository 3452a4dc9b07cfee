// Stand-in for Unity's UnityEngine.Time (engine not available here); the frame loop (Engine) drives it.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;
        static float s_fixedDeltaTime = 0.02f;

        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static float s_time;
        internal static float s_unscaledTime;
        internal static float s_realtime;
        internal static float s_fixedTime;
        internal static float s_fixedUnscaledTime;
        internal static float s_levelLoadTime;
        internal static float s_smoothDeltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        public static float deltaTime { get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float time { get { return s_inFixedStep ? s_fixedTime : s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float fixedTime { get { return s_fixedTime; } }
        public static float fixedUnscaledTime { get { return s_fixedUnscaledTime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static float smoothDeltaTime { get { return s_smoothDeltaTime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            // Negative values silently become 0 and nothing caps large values, unlike Unity, which
            // logs an error for a time scale outside 0 to 100.
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static bool inFixedTimeStep { get { return s_inFixedStep; } }

        internal static void Reset()
        {
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_deltaTime = s_unscaledDeltaTime = s_time = s_unscaledTime = s_realtime = 0f;
            s_fixedTime = s_fixedUnscaledTime = s_levelLoadTime = s_smoothDeltaTime = 0f;
            s_frameCount = 0;
            s_inFixedStep = false;
            maximumDeltaTime = 0.3333333f;
        }
    }
}

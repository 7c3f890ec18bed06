// Stand-in for UnityEngine.Time (Unity 4 engine): simulated time, 0.02 s per frame scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time, s_deltaTime, s_fixedTime, s_realtime, s_levelLoadTime;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        static float s_timeScale = 1f;
        static float s_fixedDeltaTime = 0.02f;

        // Inside FixedUpdate, time and deltaTime are the fixed-step values, as in Unity.
        public static float time { get { return s_inFixed ? s_fixedTime : s_time; } }
        public static float deltaTime { get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; } }
        public static float fixedTime { get { return s_fixedTime; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value > 0.0001f ? value : 0.0001f; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value < 0 ? 0 : value; } }
        /// <summary>
        /// This stub always returns 0.02, whatever timeScale is; Unity returns the real unscaled
        /// interval of the last frame.
        /// </summary>
        public static float unscaledDeltaTime { get { return 0.02f; } }
        public static float unscaledTime { get { return s_realtime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static int frameCount { get { return s_frameCount; } }

        internal static void ResetState()
        {
            s_time = s_deltaTime = s_fixedTime = s_realtime = s_levelLoadTime = 0;
            s_frameCount = 0;
            s_inFixed = false;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
        }
    }
}

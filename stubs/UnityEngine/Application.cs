// Stand-in for UnityEngine.Application, Screen, QualitySettings and their enums (Unity 4 engine).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>
        /// Fixed at LinuxPlayer in this stub, whatever the host; Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Always NotReachable here, unlike Unity, which reports the device's current network
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get { return false; } }

        /// <summary>Name of the scene last loaded with LoadLevel ("" before any).</summary>
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>Set by Quit(); the player program ends when it sees it.</summary>
        public static bool isQuitting { get; set; }

        /// <summary>Destroys all objects not kept by DontDestroyOnLoad, builds Scenes/name.json, runs Awake/OnEnable of the new objects.</summary>
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void Quit() { isQuitting = true; }

        /// <summary>$GAME_DATA_DIR, else ~/.airgame; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".airgame");
                if (dir != s_madeDir) { Directory.CreateDirectory(dir); s_madeDir = dir; }
                return dir;
            }
        }
        static string s_madeDir;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280x720 in this stub, unlike Unity, which gives the current screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; }
        public static int sleepTimeout { get; set; }
        public static float dpi { get { return 160f; } }
    }

    public static class QualitySettings
    {
        static int s_level = 3;
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_level = Math.Max(0, Math.Min(index, names.Length - 1));
        }
    }
}

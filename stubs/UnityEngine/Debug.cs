// Stand-in for UnityEngine.Debug (Unity 4 engine): log lines go to Console.Out and to Debug.History.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Every line logged with Log/LogWarning/LogError, in order (tests read it).</summary>
        public static readonly List<string> History = new List<string>();

        static void Write(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            History.Add(line);
            Console.Out.WriteLine(line);
        }
        public static void Log(object message) { Write(message); }
        public static void Log(object message, Object context) { Write(message); }
        public static void LogWarning(object message) { Write(message); }
        public static void LogWarning(object message, Object context) { Write(message); }
        public static void LogError(object message) { Write(message); }
        public static void LogError(object message, Object context) { Write(message); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message); }
        /// <summary>
        /// These draw nothing in this stub, where Unity draws the ray or line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        /// <summary>
        /// This is fixed at true here, while Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
    }
}

// Stand-in for UnityEngine.Input, Touch, KeyCode (Unity 4 engine): state set by the player program.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps keyboard, one-finger touch, axis and tilt state in static fields that the player
    /// program sets through SetKey, SetTouch, SetAxis and SetAcceleration; the Get methods read
    /// that state, and EndFrame clears the one-frame down, up, began and ended flags.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static bool s_touching, s_began, s_ended;
        static Vector2 s_touchPos, s_lastPos;

        /// <summary>Holds a key down (true) or lets it go (false). GetKeyDown/GetKeyUp are true for the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (s_held.Add(key)) s_down.Add(key); }
            else if (s_held.Remove(key)) s_up.Add(key);
        }
        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        /// <summary>
        /// A name that is a number parses as that numeric key code here, so "1" gives code 1 rather
        /// than Alpha1 as in Unity.
        /// </summary>
        static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true); }
        public static bool anyKey { get { return s_held.Count > 0 || s_touching; } }
        public static bool anyKeyDown { get { return s_down.Count > 0 || s_began; } }

        /// <summary>Device tilt; settable by the player program.</summary>
        public static Vector3 acceleration { get; set; }
        public static void SetAcceleration(Vector3 a) { acceleration = a; }

        /// <summary>One finger down at pos (screen pixels); also the mouse position and mouse button 0.</summary>
        public static void SetTouch(Vector2 pos)
        {
            if (!s_touching) { s_began = true; s_lastPos = pos; }
            s_touching = true;
            s_touchPos = pos;
        }
        public static void ClearTouch()
        {
            if (s_touching) s_ended = true;
            s_touching = false;
        }
        public static int touchCount { get { return s_touching ? 1 : 0; } }
        /// <summary>
        /// At most one touch exists, with fingerId 0 and tapCount always 1. Its phase is never
        /// Ended or Canceled, because the touch is gone once ClearTouch runs.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            if (index != 0 || !s_touching) throw new ArgumentException("Index out of bounds.");
            Vector2 d = s_touchPos - s_lastPos;
            return new Touch
            {
                fingerId = 0, position = s_touchPos, deltaPosition = d, tapCount = 1,
                phase = s_began ? TouchPhase.Began : (d.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary)
            };
        }
        public static Touch[] touches { get { return s_touching ? new[] { GetTouch(0) } : new Touch[0]; } }
        public static Vector3 mousePosition { get { return new Vector3(s_touchPos.x, s_touchPos.y, 0); } }
        public static bool GetMouseButton(int button) { return button == 0 && s_touching; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_ended; }
        public static bool multiTouchEnabled { get; set; }

        /// <summary>Sets a named axis ("Mouse X", "Horizontal", ...) until changed.</summary>
        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }
        public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            s_began = s_ended = false;
            s_lastPos = s_touchPos;
        }
        internal static void Reset()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_axes.Clear();
            s_touching = s_began = s_ended = false;
            s_touchPos = s_lastPos = Vector2.zero;
            acceleration = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40,
        RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305,
        LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}

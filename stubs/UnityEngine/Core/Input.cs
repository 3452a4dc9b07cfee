// Stand-in for Unity's UnityEngine.Input (engine not available here): state set by the host or the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum TouchType
    {
        Direct = 0,
        Indirect = 1,
        Stylus = 2
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float radius { get; set; }
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 userAcceleration { get; set; }
        public float updateInterval { get; set; } = 0.0167f;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_prevKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> s_buttons = new Dictionary<string, bool>();
        static readonly HashSet<string> s_prevButtons = new HashSet<string>();
        static readonly HashSet<string> s_buttonsDown = new HashSet<string>();
        static readonly HashSet<string> s_buttonsUp = new HashSet<string>();
        static Touch[] s_touches = new Touch[0];
        static Vector3 s_mousePosition;
        static Vector3 s_acceleration = new Vector3(0f, 0f, -1f);
        static Vector2 s_mouseScrollDelta;
        static Gyroscope s_gyro = new Gyroscope();
        static string s_inputString = "";

        public static bool touchSupported { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool mousePresent { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool compensateSensors { get; set; } = true;
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;

        // ---- stand-in setters ----

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) s_keys.Add(key);
            else s_keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        public static void SetMousePosition(Vector3 position) { s_mousePosition = position; }

        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        public static void SetButton(string buttonName, bool pressed) { s_buttons[buttonName] = pressed; }

        public static void SetAcceleration(Vector3 value) { s_acceleration = value; }

        public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }

        public static void SetMouseScrollDelta(Vector2 delta) { s_mouseScrollDelta = delta; }

        public static void SetInputString(string text) { s_inputString = text ?? ""; }

        internal static void ResetState()
        {
            s_keys.Clear();
            s_prevKeys.Clear();
            s_down.Clear();
            s_up.Clear();
            s_axes.Clear();
            s_buttons.Clear();
            s_prevButtons.Clear();
            s_buttonsDown.Clear();
            s_buttonsUp.Clear();
            s_touches = new Touch[0];
            s_mousePosition = Vector3.zero;
            s_acceleration = new Vector3(0f, 0f, -1f);
            s_mouseScrollDelta = Vector2.zero;
            s_gyro = new Gyroscope();
            s_inputString = "";
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (var k in s_keys)
                if (!s_prevKeys.Contains(k)) s_down.Add(k);
            foreach (var k in s_prevKeys)
                if (!s_keys.Contains(k)) s_up.Add(k);
            s_buttonsDown.Clear();
            s_buttonsUp.Clear();
            foreach (var kv in s_buttons)
            {
                if (kv.Value && !s_prevButtons.Contains(kv.Key)) s_buttonsDown.Add(kv.Key);
                if (!kv.Value && s_prevButtons.Contains(kv.Key)) s_buttonsUp.Add(kv.Key);
            }
        }

        internal static void EndFrame()
        {
            s_prevKeys.Clear();
            foreach (var k in s_keys) s_prevKeys.Add(k);
            s_prevButtons.Clear();
            foreach (var kv in s_buttons)
                if (kv.Value) s_prevButtons.Add(kv.Key);
        }

        // ---- Unity's surface ----

        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": case "enter": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            KeyCode k;
            if (Enum.TryParse(name, true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// A button name that was never set gives false here, whereas Unity throws an
        /// ArgumentException for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { bool b; return s_buttons.TryGetValue(buttonName, out b) && b; }
        public static bool GetButtonDown(string buttonName) { return s_buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_buttonsUp.Contains(buttonName); }

        /// <summary>
        /// An axis that was never set gives 0 here, and a set value is returned unchanged, whereas
        /// Unity throws an ArgumentException for an axis that is not set up and smooths keyboard
        /// axes over several frames.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }

        /// <summary>
        /// Only the sign of the set value is kept, so a set value of 0.4 gives 1 and -0.2 gives -1,
        /// whereas Unity's raw value for a joystick axis can be any value between -1 and 1.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_mouseScrollDelta; } }
        public static Vector3 acceleration { get { return s_acceleration; } }
        public static Gyroscope gyro { get { return s_gyro; } }
        public static string inputString { get { return s_inputString; } }

        public static bool anyKey { get { return s_keys.Count > 0 || s_touches.Length > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touches.Length)
                throw new ArgumentException("Index out of bounds.");
            return s_touches[index];
        }

        public static void ResetInputAxes()
        {
            s_axes.Clear();
            s_keys.Clear();
            s_buttons.Clear();
        }
    }
}

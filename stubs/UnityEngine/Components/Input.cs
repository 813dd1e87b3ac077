// Stands in for UnityEngine.Input, Touch, TouchPhase and KeyCode: input that player/ feeds in
// (SetKey, SetTouches) instead of a device. Key down/up edges last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys the game and its joystick map name, plus the usual keyboard; values are this stand-in's own.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Touch[] currentTouches = new Touch[0];

        static Input()
        {
            // Edges set between frames show from the next frame's start until its end.
            Engine.FrameStarted += () =>
            {
                down.Clear(); up.Clear();
                down.UnionWith(pendingDown); up.UnionWith(pendingUp);
                pendingDown.Clear(); pendingUp.Clear();
            };
            Engine.FrameEnded += () => { down.Clear(); up.Clear(); };
        }

        // ---- feed API for player/ ----

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) pendingDown.Add(key);
            else if (!isDown && held.Remove(key)) pendingUp.Add(key);
        }

        /// <summary>The touches reported from now on, until replaced (pass an empty array for none).</summary>
        public static void SetTouches(Touch[] touches) { currentTouches = touches ?? new Touch[0]; }

        /// <summary>Forgets all keys, touches and tilt.</summary>
        public static void Clear()
        {
            held.Clear(); pendingDown.Clear(); pendingUp.Clear(); down.Clear(); up.Clear();
            currentTouches = new Touch[0];
            acceleration = Vector3.zero;
        }

        // ---- Unity API ----

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        /// <summary>-1, 0 or 1 from the keys held (arrows or A/D, W/S); no smoothing.</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
                // Any other axis name, including Unity's default ones such as "Mouse X", gives 0
                // here, unlike Unity, which reads the axes set up in the Input Manager and throws
                // ArgumentException for one that is not set up.
                default: return 0f;
            }
        }

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        public static int touchCount { get { return currentTouches.Length; } }
        /// <summary>
        /// Only Clear sets this, so it stays zero in this stub, unlike Unity, which reports the
        /// device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get; private set; }

        static float Axis(KeyCode plus1, KeyCode plus2, KeyCode minus1, KeyCode minus2)
        {
            float v = 0f;
            if (GetKey(plus1) || GetKey(plus2)) v += 1f;
            if (GetKey(minus1) || GetKey(minus2)) v -= 1f;
            return v;
        }

        /// <summary>Unity's key names: "a", "space", "left", "left shift", "f5", "1", "joystick button 0"...</summary>
        static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            switch (n)
            {
                case "space": return KeyCode.Space;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "escape": return KeyCode.Escape;
                case "tab": return KeyCode.Tab;
                case "return": case "enter": return KeyCode.Return;
                case "backspace": return KeyCode.Backspace;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            if (n.StartsWith("joystick button ")) return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
            if (n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
            // Names Unity accepts but this stub does not map, such as "mouse 0" or a keypad name
            // like "[1]", end here and throw.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}

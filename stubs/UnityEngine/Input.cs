// Stand-in for the Unity engine (UnityEngine): Input, fed by the host's part through EngineHost:
// keys, mouse buttons and position, touches and the gyroscope. Down and up edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        internal Quaternion attitudeValue = Quaternion.identity;
        /// <summary>
        /// Only stored: the attitude fed through EngineHost is reported whether or not this is on.
        /// In Unity, a disabled gyroscope's attitude is not updated.
        /// </summary>
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        public Quaternion attitude { get { return attitudeValue; } }
        public Vector3 gravity { get { return attitudeValue * new Vector3(0f, 0f, -1f); } }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static Vector3 mouse;
        static Gyroscope gyroscope = new Gyroscope();

        static KeyCode MouseKey(int button) { return KeyCode.Mouse0 + button; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButton(int button) { return keys.Contains(MouseKey(button)); }
        public static bool GetMouseButtonDown(int button) { return keysDown.Contains(MouseKey(button)); }
        public static bool GetMouseButtonUp(int button) { return keysUp.Contains(MouseKey(button)); }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool anyKey { get { return keys.Count > 0; } }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        /// <summary>
        /// Only stored: every touch fed through EngineHost is reported even when this is off,
        /// unlike Unity, which then reports a single touch.
        /// </summary>
        public static bool multiTouchEnabled { get; set; }

        public static Gyroscope gyro { get { return gyroscope; } }

        internal static void Press(KeyCode key)
        {
            if (keys.Add(key)) keysDown.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (keys.Remove(key)) keysUp.Add(key);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void ResetState()
        {
            keys.Clear();
            keysDown.Clear();
            keysUp.Clear();
            touchList.Clear();
            mouse = Vector3.zero;
            gyroscope = new Gyroscope();
            SystemInfo.gyroscope = false;
        }
    }
}

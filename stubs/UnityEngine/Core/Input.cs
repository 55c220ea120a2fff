// Stand-in for the engine's Input: key and touch state that the start program or a test sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        /// <summary>Presses a key in the next frame (not an engine API).</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            keysHeld.Add(key);
        }

        /// <summary>Releases a key in the next frame, as a tap of the device's back button does (not an engine API).</summary>
        public static void ReleaseKey(KeyCode key)
        {
            keysHeld.Remove(key);
            keysUp.Add(key);
        }

        /// <summary>Sets the touches the screen reports until changed (not an engine API).</summary>
        public static void SetTouches(params Touch[] touches) { touchList = touches; }

        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        internal static void EndFrame()
        {
            keysUp.Clear();
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            keysHeld.Clear();
            touchList = new Touch[0];
        }
    }
}

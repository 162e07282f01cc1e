// A stand-in for the Unity engine: keyboard, mouse and time, set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, A, D, H, I, Q, R,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        LeftArrow, RightArrow, LeftShift, LeftControl, Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static float scroll;

        // In screen pixels, from the bottom left of an 800x600 screen.
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        // "Mouse ScrollWheel", else "Horizontal": -1, 0 or 1 from the arrows and A/D.
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse ScrollWheel")
            {
                return scroll;
            }
            // Unlike Unity, any other axis name reads Horizontal instead of throwing, and the
            // value isn't smoothed.
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
        }

        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }

        public static void Scroll(float amount)
        {
            scroll = amount;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            scroll = 0f;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// Fixed at 0.02 here; in Unity it is the length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;

        public static float fixedDeltaTime => 0.02f;
    }
}

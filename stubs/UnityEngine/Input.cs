// Stand-in for the Unity engine (host program, not rebuilt): time, mouse, touch and key input as the
// host feeds it, the screen and the camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.time;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { None, Backspace, Return, Escape, Space, Menu }

    public static class Input
    {
        internal static bool held, nextHeld, down, up, reset;
        internal static Vector3 pos, nextPos;
        internal static Touch? touch, nextTouch;
        internal static HashSet<KeyCode> keys = new(), nextKeys = new();

        internal static void Apply()
        {
            down = nextHeld && !held;
            up = held && !nextHeld;
            held = nextHeld;
            touch = nextTouch;
            nextTouch = null;
            if (touch != null) nextPos = touch.Value.position;
            pos = nextPos;
            keys = nextKeys;
            nextKeys = new();
            reset = false;
        }

        internal static void Clear()
        {
            held = nextHeld = down = up = reset = false;
            pos = nextPos = Vector3.zero;
            touch = nextTouch = null;
            keys.Clear();
            nextKeys.Clear();
        }

        public static Vector3 mousePosition => pos;
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down && !reset;
        public static bool GetMouseButton(int button) => button == 0 && held && !reset;
        public static bool GetMouseButtonUp(int button) => button == 0 && up && !reset;
        public static int touchCount => touch == null ? 0 : 1;
        public static Touch GetTouch(int index) => touch.Value;
        public static bool GetKeyDown(KeyCode key) => !reset && keys.Contains(key);
        public static void ResetInputAxes() => reset = true;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.comps)
                    if (c is Camera k && k.enabled && !k.Dead && k.go.tag == "MainCamera" && k.go.activeInHierarchy) return k;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            // Unlike Unity, which projects through the camera's projection and size, this maps one
            // screen pixel to one world unit around the camera's position and adds z to the
            // camera's z.
            return new Vector3(p.x - Screen.width / 2f + c.x, p.y - Screen.height / 2f + c.y, p.z + c.z);
        }
    }
}

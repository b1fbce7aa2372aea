// Stands in for UnityEngine.Input: the keys and touches of the current frame, as the host sets them through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> queuedDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Touch[] queuedTouches;
        static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // No host call presses the mouse: the game only reads it in code it never runs.
        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void QueueKey(KeyCode key) { queuedDown.Add(key); }

        internal static void QueueTouches(Touch[] value) { queuedTouches = value ?? new Touch[0]; }

        // Keys pressed last frame are released this frame; queued keys and touches hold for this frame.
        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(queuedDown);
            queuedDown.Clear();
            touches = queuedTouches ?? new Touch[0];
            queuedTouches = null;
        }

        internal static void Reset()
        {
            queuedDown.Clear();
            down.Clear();
            up.Clear();
            queuedTouches = null;
            touches = new Touch[0];
        }
    }
}

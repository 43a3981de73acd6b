// Stand-in for Unity 4 UnityEngine: Input
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return default(Touch); }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }
    public struct Touch
    {
        public Vector2 position { get { return default(Vector2); } }
        public TouchPhase phase { get { return default(TouchPhase); } }
        public Vector2 deltaPosition { get { return default(Vector2); } }
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }
    public enum KeyCode { Escape = 27 }
}

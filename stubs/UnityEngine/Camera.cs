// Stand-in for Unity 4 UnityEngine: Camera
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return null; } }
        public static Camera mainCamera { get { return null; } }
        public float fov { get { return 0f; } set { } }
        public TransparencySortMode transparencySortMode { set { } }  // write-only in the scripts
        public Ray ScreenPointToRay(Vector3 position) { return default(Ray); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return default(Vector3); }
        public Vector3 WorldToViewportPoint(Vector3 position) { return default(Vector3); }
    }
    public enum TransparencySortMode { Orthographic = 2 }
    public static class Screen
    {
        public static int width { get { return 0; } }
        public static int height { get { return 0; } }
    }
}

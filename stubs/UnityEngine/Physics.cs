// Stand-in for Unity 4 UnityEngine: Physics
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get { return false; } set { } }
        public bool isTrigger { set { } }  // write-only in the scripts
        public Vector3 ClosestPointOnBounds(Vector3 position) { return default(Vector3); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get { return default(Vector3); } set { } }
        public Vector3 size { get { return default(Vector3); } set { } }
    }
    public class SphereCollider : Collider
    {
        public float radius { get { return 0f; } set { } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius { set { } }  // write-only in the scripts
        public float height { set { } }  // write-only in the scripts
        public int direction { set { } }  // write-only in the scripts
    }
    public class MeshCollider : Collider { }
    public class CharacterController : Collider
    {
        public bool isGrounded { get { return false; } }
        public CollisionFlags Move(Vector3 motion) { return default(CollisionFlags); }
    }
    public enum CollisionFlags { }  // return type of CharacterController.Move only; no member referenced

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints { set { } }  // write-only in the scripts
    }
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
    }
    public struct LayerMask
    {
        public static implicit operator int(LayerMask mask) { return 0; }
        public static implicit operator LayerMask(int intVal) { return default(LayerMask); }
    }
    public struct Ray { }
    public struct RaycastHit
    {
        public Vector3 point { get { return default(Vector3); } }
        public float distance { get { return 0f; } }
        public Transform transform { get { return null; } }
    }
    public static class Physics
    {
        public static Vector3 gravity { get { return default(Vector3); } }
        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }
}

// Stand-in for Unity 4 UnityEngine: NavMesh
using System;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get { return 0f; } set { } }
        public bool hasPath { get { return false; } }
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return 0f; } }
        public bool SetDestination(Vector3 target) { return false; }
        public bool FindClosestEdge(out NavMeshHit hit) { hit = default(NavMeshHit); return false; }
    }
    public struct NavMeshHit
    {
        public Vector3 position { get { return default(Vector3); } }
    }
}

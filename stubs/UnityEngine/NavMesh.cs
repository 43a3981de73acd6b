// Stand-in for Unity 4 UnityEngine.NavMeshAgent and NavMeshHit: there is no navigation mesh; an agent
// walks in a straight line to its destination at its speed (scaled time), facing where it goes.

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		float mSpeed = 3.5f;
		bool mHasPath;
		Vector3 mDestination;

		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		public bool hasPath { get { return mHasPath; } }
		// the straight path is known at once
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return mHasPath ? Vector3.Distance(transform.position, mDestination) : 0f; } }

		public bool SetDestination(Vector3 iTarget)
		{
			mDestination = iTarget;
			mHasPath = true;
			return true;
		}

		// everywhere is walkable: the closest edge is where the agent stands
		public bool FindClosestEdge(out NavMeshHit oHit)
		{
			oHit = new NavMeshHit();
			oHit.mPosition = transform.position;
			return true;
		}

		internal void HostTick()
		{
			if (!mHasPath || !enabled) {
				return;
			}
			Vector3 lPosition = transform.position;
			Vector3 lToGo = mDestination - lPosition;
			float lStep = mSpeed * Time.deltaTime;
			if (lToGo.magnitude <= lStep) {
				transform.position = mDestination;
				return;
			}
			Vector3 lFlat = new Vector3(lToGo.x, 0f, lToGo.z);
			if (lFlat.sqrMagnitude > 1e-8f) {
				transform.rotation = Quaternion.LookRotation(lFlat, Vector3.up);
			}
			transform.position = lPosition + lToGo.normalized * lStep;
		}
	}

	public struct NavMeshHit
	{
		internal Vector3 mPosition;
		public Vector3 position { get { return mPosition; } }
	}
}

// Stand-in for Unity 4 UnityEngine physics: colliders, CharacterController, Rigidbody, LayerMask, Ray,
// RaycastHit and Physics. No simulation: rays test the world bounds (axis-aligned boxes) of active,
// enabled colliders on the mask. Each physics step sends OnTriggerEnter/Stay/Exit for overlapping
// pairs where one is a trigger and the layers meet (ProjectSettings/LayerCollisionMatrix.txt);
// shapes are spheres, upright capsules and, for the rest, their bounds. No collisions, no rigid bodies.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool mEnabled = true;
		internal bool mIsTrigger;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { set { mIsTrigger = value; } }

		public Vector3 ClosestPointOnBounds(Vector3 iPosition)
		{
			Vector3 lMin, lMax;
			GetWorldBounds(out lMin, out lMax);
			return new Vector3(Mathf.Clamp(iPosition.x, lMin.x, lMax.x), Mathf.Clamp(iPosition.y, lMin.y, lMax.y), Mathf.Clamp(iPosition.z, lMin.z, lMax.z));
		}

		// local box of the shape (centre, full size) before the transform
		internal virtual void GetLocalBox(out Vector3 oCenter, out Vector3 oSize) { oCenter = Vector3.zero; oSize = Vector3.one; }

		// the shape for overlaps: a box (oMin, oMax) grown by the returned radius
		internal virtual float GetCore(out Vector3 oMin, out Vector3 oMax) { GetWorldBounds(out oMin, out oMax); return 0f; }

		internal void GetWorldBounds(out Vector3 oMin, out Vector3 oMax)
		{
			Vector3 lCenter, lSize;
			GetLocalBox(out lCenter, out lSize);
			oMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			oMax = -oMin;
			for (int i = 0; i < 8; ++i) {
				Vector3 lCorner = lCenter + Vector3.Scale(lSize * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
				Vector3 lWorld = transform.TransformPoint(lCorner);
				oMin = new Vector3(Math.Min(oMin.x, lWorld.x), Math.Min(oMin.y, lWorld.y), Math.Min(oMin.z, lWorld.z));
				oMax = new Vector3(Math.Max(oMax.x, lWorld.x), Math.Max(oMax.y, lWorld.y), Math.Max(oMax.z, lWorld.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 mCenter = Vector3.zero, mSize = Vector3.one;
		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mSize; } set { mSize = value; } }
		internal override void GetLocalBox(out Vector3 oCenter, out Vector3 oSize) { oCenter = mCenter; oSize = mSize; }
	}

	public class SphereCollider : Collider
	{
		float mRadius = 0.5f;
		public float radius { get { return mRadius; } set { mRadius = value; } }
		internal override void GetLocalBox(out Vector3 oCenter, out Vector3 oSize) { oCenter = Vector3.zero; oSize = Vector3.one * (mRadius * 2f); }
		internal override float GetCore(out Vector3 oMin, out Vector3 oMax)
		{
			Vector3 lScale = transform.lossyScale;
			oMin = oMax = transform.position;
			return mRadius * Math.Max(Math.Abs(lScale.x), Math.Max(Math.Abs(lScale.y), Math.Abs(lScale.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		float mRadius = 0.5f, mHeight = 2f;
		int mDirection = 1;
		public float radius { set { mRadius = value; } }
		public float height { set { mHeight = value; } }
		public int direction { set { mDirection = value; } }
		internal override void GetLocalBox(out Vector3 oCenter, out Vector3 oSize)
		{
			oCenter = Vector3.zero;
			oSize = Vector3.one * (mRadius * 2f);
			float lLength = Math.Max(mHeight, mRadius * 2f);
			if (mDirection == 0) { oSize.x = lLength; } else if (mDirection == 1) { oSize.y = lLength; } else { oSize.z = lLength; }
		}
		// upright: the axis from the lower to the upper centre, grown by the radius
		internal override float GetCore(out Vector3 oMin, out Vector3 oMax)
		{
			if (mDirection != 1) {
				return base.GetCore(out oMin, out oMax);
			}
			Vector3 lScale = transform.lossyScale;
			Vector3 lHalf = Vector3.up * (Math.Max(mHeight * 0.5f - mRadius, 0f) * Math.Abs(lScale.y));
			oMin = transform.position - lHalf;
			oMax = transform.position + lHalf;
			return mRadius * Math.Max(Math.Abs(lScale.x), Math.Abs(lScale.z));
		}
	}

	// no mesh data here: the bounds are a unit cube under the transform
	public class MeshCollider : Collider { }

	public class CharacterController : Collider
	{
		float mRadius = 0.5f, mHeight = 2f;
		bool mIsGrounded;

		public bool isGrounded { get { return mIsGrounded; } }

		internal override void GetLocalBox(out Vector3 oCenter, out Vector3 oSize) { oCenter = Vector3.zero; oSize = new Vector3(mRadius * 2f, Math.Max(mHeight, mRadius * 2f), mRadius * 2f); }

		// moves by iMotion; a downward move stops on the first solid collider below the controller's top (one it stands in lifts it out)
		public void Move(Vector3 iMotion)
		{
			Vector3 lPosition = transform.position;
			Vector3 lTarget = lPosition + iMotion;
			mIsGrounded = false;
			if (iMotion.y <= 0f) {
				Vector3 lMin, lMax;
				GetWorldBounds(out lMin, out lMax);
				float lBottom = lPosition.y - lMin.y;
				RaycastHit lHit;
				Vector3 lFrom = new Vector3(lTarget.x, lMax.y, lTarget.z);
				if (Physics.Cast(new Ray(lFrom, Vector3.down), 0f, out lHit, lMax.y - lMin.y - iMotion.y + 0.01f, -1, this, true)) {
					lTarget.y = lHit.point.y + lBottom;
					mIsGrounded = true;
				}
			}
			transform.position = lTarget;
		}
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { set { } }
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
		int mValue;
		public static implicit operator int(LayerMask iMask) { return iMask.mValue; }
		public static implicit operator LayerMask(int iValue) { LayerMask lMask; lMask.mValue = iValue; return lMask; }
	}

	public struct Ray
	{
		internal Vector3 mOrigin, mDirection;
		internal Ray(Vector3 iOrigin, Vector3 iDirection) { mOrigin = iOrigin; mDirection = iDirection.normalized; }
	}

	public struct RaycastHit
	{
		internal Vector3 mPoint;
		internal float mDistance;
		internal Collider mCollider;
		public Vector3 point { get { return mPoint; } }
		public float distance { get { return mDistance; } }
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
	}

	public static class Physics
	{
		// the layers each layer meets (the project's physics setting)
		static bool[,] sMeet;
		// the pairs that touched at the last step
		static HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();

		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

		// one step's trigger messages, to the scripts of both objects with the other collider
		internal static void HostStep()
		{
			if (sMeet == null) {
				sMeet = new bool[32, 32];
				foreach (string lLine in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "LayerCollisionMatrix.txt"))) {
					string[] lLayers = lLine.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 1; i < lLayers.Length; i++) {
						int lLayer = int.Parse(lLayers[0]), lOther = int.Parse(lLayers[i]);
						sMeet[lLayer, lOther] = sMeet[lOther, lLayer] = true;
					}
				}
			}
			List<Collider> lColliders = GameObject.FindLive<Collider>().FindAll(z => z.enabled);
			HashSet<(Collider, Collider)> lTouching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < lColliders.Count; i++) {
				for (int k = i + 1; k < lColliders.Count; k++) {
					Collider lA = lColliders[i], lB = lColliders[k];
					if ((lA.mIsTrigger || lB.mIsTrigger) && lA.gameObject != lB.gameObject && sMeet[lA.gameObject.layer, lB.gameObject.layer] && Overlaps(lA, lB)) {
						lTouching.Add((lA, lB));
					}
				}
			}
			foreach ((Collider, Collider) lPair in lTouching) {
				Send(lPair, sTouching.Contains(lPair) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			// as in Unity 4, a collider destroyed or switched off leaves without an Exit
			foreach ((Collider, Collider) lPair in sTouching) {
				if (!lTouching.Contains(lPair) && IsLive(lPair.Item1) && IsLive(lPair.Item2)) {
					Send(lPair, "OnTriggerExit");
				}
			}
			sTouching = lTouching;
		}

		internal static void HostReset()
		{
			sTouching.Clear();
		}

		static bool IsLive(Collider iCollider) { return iCollider != null && iCollider.enabled && iCollider.gameObject.activeInHierarchy; }

		static void Send((Collider, Collider) iPair, string iMessage)
		{
			iPair.Item1.gameObject.SendMessage(iMessage, iPair.Item2, SendMessageOptions.DontRequireReceiver);
			iPair.Item2.gameObject.SendMessage(iMessage, iPair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		// the gap between the two boxes, against the sum of their radii
		static bool Overlaps(Collider iA, Collider iB)
		{
			Vector3 lMinA, lMaxA, lMinB, lMaxB;
			float lRadius = iA.GetCore(out lMinA, out lMaxA) + iB.GetCore(out lMinB, out lMaxB);
			Vector3 lGap = new Vector3(Gap(lMinA.x, lMaxA.x, lMinB.x, lMaxB.x), Gap(lMinA.y, lMaxA.y, lMinB.y, lMaxB.y), Gap(lMinA.z, lMaxA.z, lMinB.z, lMaxB.z));
			return lGap.sqrMagnitude <= lRadius * lRadius;
		}

		static float Gap(float iMinA, float iMaxA, float iMinB, float iMaxB) { return Math.Max(0f, Math.Max(iMinA - iMaxB, iMinB - iMaxA)); }

		public static bool Raycast(Ray iRay, float iDistance, int iLayerMask) { RaycastHit lHit; return Cast(iRay, 0f, out lHit, iDistance, iLayerMask, null, false); }
		public static bool Raycast(Ray iRay, out RaycastHit oHit, float iDistance, int iLayerMask) { return Cast(iRay, 0f, out oHit, iDistance, iLayerMask, null, false); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, out RaycastHit oHit, float iDistance, int iLayerMask) { return Cast(new Ray(iOrigin, iDirection), 0f, out oHit, iDistance, iLayerMask, null, false); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, float iDistance, int iLayerMask) { RaycastHit lHit; return Cast(new Ray(iOrigin, iDirection), 0f, out lHit, iDistance, iLayerMask, null, false); }
		// the sphere is the ray against bounds grown by the radius
		public static bool SphereCast(Vector3 iOrigin, float iRadius, Vector3 iDirection, out RaycastHit oHit, float iDistance, int iLayerMask) { return Cast(new Ray(iOrigin, iDirection), iRadius, out oHit, iDistance, iLayerMask, null, false); }

		// nearest hit of the ray on the world bounds of live colliders; a ray starting inside a box does not hit it
		internal static bool Cast(Ray iRay, float iRadius, out RaycastHit oHit, float iDistance, int iLayerMask, Collider iIgnore, bool iSolidOnly)
		{
			oHit = new RaycastHit();
			bool lIsHit = false;
			foreach (Collider lCollider in GameObject.FindLive<Collider>()) {
				if (lCollider == iIgnore || !lCollider.enabled || (iSolidOnly && lCollider.mIsTrigger) || ((1 << lCollider.gameObject.layer) & iLayerMask) == 0) {
					continue;
				}
				Vector3 lMin, lMax;
				lCollider.GetWorldBounds(out lMin, out lMax);
				lMin -= Vector3.one * iRadius;
				lMax += Vector3.one * iRadius;
				float lDistance;
				if (RayBox(iRay, lMin, lMax, out lDistance) && lDistance <= iDistance && (!lIsHit || lDistance < oHit.mDistance)) {
					lIsHit = true;
					oHit.mDistance = lDistance;
					oHit.mPoint = iRay.mOrigin + iRay.mDirection * lDistance;
					oHit.mCollider = lCollider;
				}
			}
			return lIsHit;
		}

		static bool RayBox(Ray iRay, Vector3 iMin, Vector3 iMax, out float oDistance)
		{
			float lNear = float.NegativeInfinity, lFar = float.PositiveInfinity;
			float[] lOrigin = { iRay.mOrigin.x, iRay.mOrigin.y, iRay.mOrigin.z };
			float[] lDirection = { iRay.mDirection.x, iRay.mDirection.y, iRay.mDirection.z };
			float[] lMin = { iMin.x, iMin.y, iMin.z };
			float[] lMax = { iMax.x, iMax.y, iMax.z };
			oDistance = 0f;
			for (int i = 0; i < 3; ++i) {
				if (Math.Abs(lDirection[i]) < 1e-8f) {
					if (lOrigin[i] < lMin[i] || lOrigin[i] > lMax[i]) {
						return false;
					}
					continue;
				}
				float lT1 = (lMin[i] - lOrigin[i]) / lDirection[i];
				float lT2 = (lMax[i] - lOrigin[i]) / lDirection[i];
				lNear = Math.Max(lNear, Math.Min(lT1, lT2));
				lFar = Math.Min(lFar, Math.Max(lT1, lT2));
			}
			oDistance = lNear;
			return lNear <= lFar && lNear >= 0f;
		}
	}
}

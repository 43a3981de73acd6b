// Stand-in for Unity 4 Transform: parent/children hierarchy, local and world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a parent and child tree and derives world position, rotation and scale by walking up
	/// the parents; setting parent rewrites the local values so the world pose stays, then
	/// refreshes the object's active state.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 position
		{
			get { return (object)mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		/// <summary>
		/// Internal here but public in Unity, and a plain per-axis product of the local scales,
		/// whereas Unity's lossyScale also takes rotated parents into account.
		/// </summary>
		internal Vector3 lossyScale { get { return (object)mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		// Unity keeps the world pose when the parent changes
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(mParent, value)) {
					return;
				}
				Vector3 lPosition = position;
				Quaternion lRotation = rotation;
				Vector3 lScale = lossyScale;
				if ((object)mParent != null) {
					mParent.mChildren.Remove(this);
				}
				mParent = value;
				if ((object)value != null) {
					value.mChildren.Add(this);
					Vector3 lParentScale = value.lossyScale;
					mLocalScale = new Vector3(lParentScale.x != 0f ? lScale.x / lParentScale.x : mLocalScale.x, lParentScale.y != 0f ? lScale.y / lParentScale.y : mLocalScale.y, lParentScale.z != 0f ? lScale.z / lParentScale.z : mLocalScale.z);
				} else {
					mLocalScale = lScale;
				}
				position = lPosition;
				rotation = lRotation;
				GameObject.RefreshActive(mGameObject);
			}
		}

		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int iIndex) { return mChildren[iIndex]; }

		// a direct child by name, or a path of names separated by '/'
		public Transform Find(string iName)
		{
			Transform lCurrent = this;
			foreach (string lName in iName.Split('/')) {
				lCurrent = lCurrent.mChildren.Find(z => z.mGameObject.mName == lName);
				if ((object)lCurrent == null) {
					return null;
				}
			}
			return lCurrent;
		}

		public void DetachChildren()
		{
			foreach (Transform lChild in mChildren.ToArray()) {
				lChild.parent = null;
			}
		}

		public void LookAt(Transform iTarget) { LookAt(iTarget.position); }
		public void LookAt(Vector3 iWorldPosition)
		{
			Vector3 lForward = iWorldPosition - position;
			if (lForward != Vector3.zero) {
				rotation = Quaternion.LookRotation(lForward, Vector3.up);
			}
		}

		internal Vector3 TransformPoint(Vector3 iPosition)
		{
			Vector3 lPoint = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, iPosition);
			return (object)mParent == null ? lPoint : mParent.TransformPoint(lPoint);
		}

		public Vector3 InverseTransformPoint(Vector3 iPosition)
		{
			Vector3 lPoint = (object)mParent == null ? iPosition : mParent.InverseTransformPoint(iPosition);
			lPoint = Quaternion.Inverse(mLocalRotation) * (lPoint - mLocalPosition);
			return new Vector3(lPoint.x / mLocalScale.x, lPoint.y / mLocalScale.y, lPoint.z / mLocalScale.z);
		}

		public Vector3 TransformDirection(Vector3 iDirection) { return rotation * iDirection; }

		// the direct children (a copy, so the loop may reparent them)
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
	}
}

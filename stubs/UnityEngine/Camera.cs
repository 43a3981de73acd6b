// Stand-in for Unity 4 UnityEngine.Camera and Screen: projection maths only, nothing is drawn.
// The screen is the game's design resolution, 800 x 480. Views may set fov, orthographic,
// orthographicSize, depth and cullingMask on a <Camera/>.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float mFov = 60f, mOrthographicSize = 5f, mDepth;
		bool mOrthographic;
		int mCullingMask = -1;

		// the first enabled, active camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera lCamera in GameObject.FindLive<Camera>()) {
					if (lCamera.enabled && lCamera.gameObject.tag == "MainCamera") {
						return lCamera;
					}
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public float fov { get { return mFov; } set { mFov = value; } }
		public bool orthographic { get { return mOrthographic; } set { mOrthographic = value; } }
		public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
		public float depth { get { return mDepth; } set { mDepth = value; } }
		public int cullingMask { get { return mCullingMask; } set { mCullingMask = value; } }
		public TransparencySortMode transparencySortMode { set { } }

		// half extents of the view at distance 1 (perspective) or in world units (orthographic)
		Vector2 HalfExtents()
		{
			float lHalfHeight = mOrthographic ? mOrthographicSize : (float)Math.Tan(mFov * Mathf.PI / 360f);
			return new Vector2(lHalfHeight * Screen.width / Screen.height, lHalfHeight);
		}

		public Ray ScreenPointToRay(Vector3 iPosition)
		{
			Vector2 lHalf = HalfExtents();
			float lX = (iPosition.x / Screen.width * 2f - 1f) * lHalf.x;
			float lY = (iPosition.y / Screen.height * 2f - 1f) * lHalf.y;
			Quaternion lRotation = transform.rotation;
			if (mOrthographic) {
				return new Ray(transform.position + lRotation * new Vector3(lX, lY, 0f), lRotation * Vector3.forward);
			}
			return new Ray(transform.position, lRotation * new Vector3(lX, lY, 1f));
		}

		public Vector3 WorldToViewportPoint(Vector3 iPosition)
		{
			Vector3 lLocal = Quaternion.Inverse(transform.rotation) * (iPosition - transform.position);
			Vector2 lHalf = HalfExtents();
			float lDepth = mOrthographic ? 1f : lLocal.z;
			return new Vector3((lLocal.x / (lDepth * lHalf.x) + 1f) * 0.5f, (lLocal.y / (lDepth * lHalf.y) + 1f) * 0.5f, lLocal.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 iPosition)
		{
			Vector3 lViewport = WorldToViewportPoint(iPosition);
			return new Vector3(lViewport.x * Screen.width, lViewport.y * Screen.height, lViewport.z);
		}
	}
	public enum TransparencySortMode { Orthographic = 2 }

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}

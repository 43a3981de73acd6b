// Stand-in for EZ GUI (third-party Unity asset): UIManager, EZCameraSettings, EZAnimator.
// The host's taps and drags come in through UIManager.Press and UIManager.Drag.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	public Camera rayCamera;
	public EZCameraSettings[] uiCameras;
	// set by the scripts, read by nothing here: Drag drops the button at once, whatever the distance
	public float dragThreshold = 32f;

	void Awake() { instance = this; }

	// Taps the front-most shown, enabled button named iName; false if none.
	public static bool Press( string iName )
	{
		UIButton lButton = Find( iName, false );
		if ( lButton == null ) return false;
		lButton.Tap();
		return true;
	}

	// Drags the front-most shown, enabled, draggable button iName and drops it on the object iTarget.
	public static bool Drag( string iName, string iTarget )
	{
		UIButton lButton = Find( iName, true );
		if ( lButton == null ) return false;
		lButton.DragOnto( GameObject.Find( iTarget ) );
		return true;
	}

	// "Name", or "Parent/Name" where several buttons share a name
	static bool IsNamed( Transform iButton, string iName )
	{
		int lSlash = iName.LastIndexOf( '/' );
		if ( lSlash < 0 ) return iButton.name == iName;
		return iButton.name == iName.Substring( lSlash + 1 ) && iButton.parent != null && IsNamed( iButton.parent, iName.Substring( 0, lSlash ) );
	}

	// front-most: seen by the deepest camera, then nearest it
	static UIButton Find( string iName, bool iDraggable )
	{
		List<Camera> lCameras = GameObject.FindLive<Camera>();
		UIButton lBest = null;
		float lBestDepth = 0f, lBestDistance = 0f;
		foreach ( UIButton lButton in GameObject.FindLive<UIButton>() ) {
			if ( !IsNamed( lButton.transform, iName ) || !lButton.IsTappable() || ( iDraggable && !lButton.IsDraggable ) ) continue;
			Vector3 lPosition = lButton.transform.position;
			float lDepth = float.NegativeInfinity, lDistance = lPosition.z;
			foreach ( Camera lCamera in lCameras ) {
				if ( !lCamera.enabled || ( lCamera.cullingMask & ( 1 << lButton.gameObject.layer ) ) == 0 || lCamera.depth < lDepth ) continue;
				float lZ = lCamera.WorldToViewportPoint( lPosition ).z;
				if ( lCamera.depth > lDepth || lZ < lDistance ) {
					lDepth = lCamera.depth;
					lDistance = lZ;
				}
			}
			if ( lBest == null || lDepth > lBestDepth || ( lDepth == lBestDepth && lDistance < lBestDistance ) ) {
				lBest = lButton;
				lBestDepth = lDepth;
				lBestDistance = lDistance;
			}
		}
		return lBest;
	}
}

public static class EZAnimator
{
	// EZ GUI's animation pump; nothing here animates through it
	public static void StopAnimationPump() {}
}

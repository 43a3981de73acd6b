/*
 * Plays clips by name on the required Animation component, which is looked up in Start.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class PlayAnimation : MonoBehaviour {
	#region Variable
	#endregion

	#region Variable_Inner
	private Animation mAnimation;
	#endregion

	#region Accessor
	#endregion

	#region Public
	protected void Play(string iClipName) {
		// mAnimation is assigned in Start, so calls made before Start has run reach a null
		// reference.
		mAnimation.Play(iClipName);
	}
	#endregion

	#region Callback
	#endregion

	#region MonoBehaviour
	private void Start() {
		mAnimation = GetComponent<Animation>();
		if(mAnimation == null) {
			Debug.LogWarning("Animation Component is not found");
		}
	}
	#endregion
}

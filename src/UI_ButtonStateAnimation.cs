/*
 * Drives an Animation component from a UIButton's control state. Start records the button's local
 * transform. Update restores that transform when the button is disabled and plays Hold once on
 * entering ACTIVE. On the return to NORMAL it first rewinds and pauses Hold for one frame, then
 * starts Loop. OnAppear plays Appear if it is not already running.
 */
using UnityEngine;

public class UI_ButtonStateAnimation : MonoBehaviour
{
	public AnimationClip Appear;
	public AnimationClip Loop;
	public AnimationClip Pressed;
	public AnimationClip Hold;
	public Animation     AnimationComponent;

	private UIButton	 mUIButton;
	private UIButton.CONTROL_STATE mCurrentState;
	private Vector3   mPosition;
	private Quaternion mRotation;
	private Vector3   mScale;
	
	public void OnAppear()
	{
		if( !AnimationComponent.IsPlaying( Appear.name ) ) {
			AnimationComponent.Play( Appear.name );
		}
	}

	void PlayPressedAnimation()
	{
		if( !AnimationComponent.IsPlaying( Pressed.name ) ) {
			AnimationComponent.Play( Pressed.name );
		}
	}
	
	void Update()
	{
		// Before Start has run there is no button, so nothing happens.
		if( mUIButton == null ) return;

		
		if( !mUIButton.enabled ) {
			if( AnimationComponent.isPlaying ) {
				AnimationComponent.Stop();
				mUIButton.transform.localPosition = mPosition;
				mUIButton.transform.localRotation = mRotation;
				mUIButton.transform.localScale = mScale;
			}
			return;
		}

		if( Hold != null && mUIButton.controlState == UIButton.CONTROL_STATE.ACTIVE ) {
			if( mCurrentState != UIButton.CONTROL_STATE.ACTIVE ) {
				mCurrentState = mUIButton.controlState;
				AnimationComponent.Play( Hold.name );
				AnimationComponent[ Hold.name ].time = 0.0f;
				AnimationComponent[ Hold.name ].speed = 1.0f;
			}
		}
		else if( mUIButton.controlState == UIButton.CONTROL_STATE.NORMAL ) {
			if( mCurrentState != UIButton.CONTROL_STATE.NORMAL ) {
				// A positive speed means Hold is still set to play. The first NORMAL frame stops
				// it at time 0 and returns, and the next frame falls to the else branch.
				if( AnimationComponent[ Hold.name ].speed > 0.0f ) {
					AnimationComponent[ Hold.name ].time = 0.0f;
					AnimationComponent[ Hold.name ].speed = 0.0f;
					return;
				}
				else {
					mCurrentState = mUIButton.controlState;
					if( Loop != null ) {
						AnimationComponent.Play( Loop.name );
					}
				}
			}
			else {
				if( Loop != null && !AnimationComponent.isPlaying ) {
					AnimationComponent.Play( Loop.name );
				}
				else if( !AnimationComponent.isPlaying ) {
					// With no Loop and nothing playing, the scale saved in Start is put back.
					mUIButton.transform.localScale = mScale;
				}
			}
		}
	}

	void Start()
	{
		mUIButton = GetComponent<UIButton>();
		mCurrentState = UIButton.CONTROL_STATE.NORMAL;
		mPosition = mUIButton.transform.localPosition;
		mRotation = mUIButton.transform.localRotation;
		mScale = mUIButton.transform.localScale;
	}
}

/*
 * Plays one animation clip forward to fade in or backward to fade out, and can send a message to a
 * given object once the clip has run past its end. Fade stores direction and callback, FadeIn or
 * FadeOut set clip time and speed, and Update polls IsFinish only while a callback is pending.
 */
using UnityEngine;

public class UI_LoadingCutout : MonoBehaviour 
{
	private const string ANIMATION_NAME = "UI_LoadingCutout";
	public Animation Coutout = null;

	private GameObject mCallbackObject = null;
	private string mCallbackMessage = null;


	private bool mIsFadeIn = false;
	
	
	public bool IsFinish()
	{
		float time = Coutout[ANIMATION_NAME].time;
		if (mIsFadeIn){
			// Forward play counts as finished once time passes the clip length; backward play once
			// time drops below zero.
			return (time > Coutout[ANIMATION_NAME].length);
		} else {
			return (time < 0.0f);
		}
	}
	
	
	public void Fade(bool iIn)
	{
		mIsFadeIn = iIn;

		mCallbackObject = null;
		// Fade without a callback drops any callback left from an earlier call, so it cannot fire
		// at the end of this fade.
		mCallbackMessage = string.Empty;

		if(mIsFadeIn){
			FadeIn();
		}else{
			FadeOut();
		}
	}

	
	public void Fade(bool iIn, GameObject iCallbackObject, string iCallbackMessage)
	{
		mIsFadeIn = iIn;
		
		mCallbackObject = iCallbackObject;
		mCallbackMessage = iCallbackMessage;

		if(mIsFadeIn){
			FadeIn();
		}else{
			FadeOut();
		}
	}
	
	void FadeIn()
	{
		if(Coutout.IsPlaying(ANIMATION_NAME) == false){
			Coutout.Play (ANIMATION_NAME);
		}

		// Resetting to time 0 at speed 1 replays the full fade even when the clip is already
		// playing.
		Coutout[ANIMATION_NAME].time = 0.0f;
		Coutout[ANIMATION_NAME].speed = 1.0f;
	}
	
	void FadeOut()
	{
		if(Coutout.IsPlaying(ANIMATION_NAME) == false){
			Coutout.Play (ANIMATION_NAME);
		}

		Coutout[ANIMATION_NAME].time = Coutout[ANIMATION_NAME].length;
		Coutout[ANIMATION_NAME].speed = -1.0f;
	}

	void Update()
	{
		// コールバックを呼ぶ
		if (mCallbackObject != null){
			if(IsFinish()){
				// The fields are cleared before SendMessage, so a receiver that calls Fade with a
				// new callback does not have it wiped afterwards.
				GameObject callbackObject = mCallbackObject;
				string callbackMessage = mCallbackMessage;
				mCallbackObject = null;
				mCallbackMessage = null;

				callbackObject.SendMessage(callbackMessage);
			}
		}
	}
}

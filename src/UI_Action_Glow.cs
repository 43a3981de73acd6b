/*
 * Dims and restores a button's tint once each time Action enables the component; Update turns the
 * component off after Seconds have passed.
 */
using UnityEngine;

[RequireComponent(typeof(ELEZ_ColorUpdater))]
public class UI_Action_Glow : MonoBehaviour {

	public float 	Seconds = 2.0f;

	private UIButton 	mButton;
	private float 		mSeconds;
	private Color		mColor;
	
	void Awake()
	{
		enabled = false;
		mButton = null;
		mSeconds = 0.0f;
		mColor = Color.white;
	}
	
	public void Action()
	{
		mButton = GetComponent<UIButton>();
		mSeconds = 0.0f;
		mColor = Color.white;
		enabled = true;
	}
	
	void Update()
	{
		if( mSeconds <= Seconds ) {
			// The channel changes at 1 per second, clamped to 0.5–1: with Seconds 2 it falls
			// during the first second, bottoming at 0.5 after 0.5 s, then rises back to 1.
			float direction = (mSeconds < (Seconds * 0.5f)) ? -1.0f : 1.0f;
			float value = Mathf.Clamp( mColor.r + (direction * Time.deltaTime), 0.5f, 1.0f );
			mColor.r = value;
			mColor.g = value;
			mColor.b = value;
			mButton.SetColor( mColor );
			mSeconds += Time.deltaTime;
		} else {
			mButton.SetColor( Color.white );
			enabled = false;
		}
	}
}

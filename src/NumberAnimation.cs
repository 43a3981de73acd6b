/*
 * Animates a displayed number toward a target, with an optional start delay. The step speeds up
 * with the remaining distance, and the result is written to either a UI_String or a SpriteText
 * through DisplayFormat.
 */
using UnityEngine;

public class NumberAnimation : MonoBehaviour {
	#region Variable
	public string DisplayFormat;
	public bool UseUIString;
	public float BaseSpeed = 1f;
	#endregion

	#region Variable_Outer
	private float mNumber;
	private float mCurrentNumber;
	private float mDirection;
	private float mSpeed;
	private float mDelay;
	private float mSeconds;
	private SpriteText mDisplay;
	private UI_String mUIString;
	#endregion

	#region Public
	public bool IsFinish() {
		// Exact comparison works because Update clamps the value onto the target instead of
		// overshooting it.
		return (mCurrentNumber == mNumber);
	}

	/// <summary>
	/// Waits until mSeconds passes iDelay; each call counts its delay from the start.
	/// </summary>
	public void SetValue(float iValue, float iDelay) {
		// Resets the delay clock only here. The bool overload keeps any pending delay.
		mDelay = iDelay;
		mSeconds = 0f;
		SetValue(iValue, false);
	}

	public void SetValue(float iValue, bool iIsForce) {
		mNumber = iValue;
		// A forced set jumps straight to the value and writes the text at once. Otherwise only the
		// direction is chosen; equal values keep the old one.
		if(iIsForce) {
			mDirection = 0f;
			mCurrentNumber = mNumber;
			SetText(string.Format(DisplayFormat, mCurrentNumber));
		}
		else {
			if(mNumber > mCurrentNumber) {
				mDirection = 1f;
			}
			else if(mNumber < mCurrentNumber) {
				mDirection = -1f;
			}
		}
	}
	#endregion

	#region Private
	private void SetText(string iString) {
		if(UseUIString) {
			mUIString.SetString(iString);
		}
		else {
			mDisplay.Text = iString;
		}
	}
	#endregion

	#region MonoBehaviour
	private void Update() {
		if(IsFinish()) {
			return;
		}
		
		// The delay only counts down on frames where the target still differs from the shown
		// value.
		if(mDelay > mSeconds) {
			mSeconds += Time.deltaTime;
			return;
		}

		// Speed is BaseSpeed plus a tenth of the gap per second. Example: going from 0 to 100 with
		// BaseSpeed 1 starts at 11 per second, so a 0.1 s frame adds 1.1.
		mSpeed = Mathf.Abs(mNumber - mCurrentNumber) * 0.1f;
		mCurrentNumber += mDirection * ((BaseSpeed + mSpeed) * Time.deltaTime);
		// Clamping onto the target is what lets IsFinish stop further updates.
		if (mDirection > 0 && mCurrentNumber >= mNumber) {
			mCurrentNumber = Mathf.Min(mCurrentNumber, mNumber);
		}
		else if(mDirection < 0 && mCurrentNumber <= mNumber) {
			mCurrentNumber = Mathf.Max(mCurrentNumber, mNumber);
		}

		SetText(string.Format(DisplayFormat, mCurrentNumber));
	}

	private void Start() {
		SetValue(0f, true);
	}

	private void Awake() {
		mNumber = 0f;
		mCurrentNumber = 0f;
		mDirection = 0f;
		mSpeed = 0f;
		if(UseUIString) {
			mUIString = GetComponent<UI_String>();
		}
		else {
			mDisplay = GetComponent<SpriteText>();
		}
	}
	#endregion
}

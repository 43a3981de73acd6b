/*
 * A common dialog that, when ads are shown, moves its centre locator down clear of the ad area,
 * and plays a yes or no sound after each button press according to the result code.
 */
using UnityEngine;

public class Dialog_Common : ELEZ_Dialog
{
	public Transform CenterLocator = null;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn (iResumeObject);
		
		UpdateStatus();
	}

	public override void OnButtonPressed (ELEZ_ButtonAction iButton)
	{
		base.OnButtonPressed (iButton);

		// Results 1 and 2 play the yes sound and 0 and 3 the no sound; any other result plays
		// nothing.
		if(GetResult() == 2)
		{
			SoundManager.Play( SE.BUTTON_YES );
		}
		if(GetResult() == 1)
		{
			SoundManager.Play( SE.BUTTON_YES );
		}
		if(GetResult() == 3)
		{
			SoundManager.Play( SE.BUTTON_NO );
		}
		if(GetResult() == 0)
		{
			SoundManager.Play( SE.BUTTON_NO );
		}
	}
	
	void UpdateStatus()
	{
		// Only y is changed: it is 0 when ads are released and otherwise two thirds of the ad view
		// height downward, while x is kept.
		Vector3 lPosition	= Vector3.zero;
		lPosition.y			= Game.IsReleaseAd() ? 0.0f : -UI_Manager.AD_VIEW_SIZE.y * 0.6666667f;
		lPosition.x			= CenterLocator.localPosition.x;
		CenterLocator.localPosition = lPosition;
	}
}

/*
 * A quit confirmation dialog that closes the application when it terminates with result 2, and on
 * Awake moves its centre locator clear of the ad area when ads are shown.
 */
using UnityEngine;

public class Dialog_Quit : ELEZ_Dialog
{
	public Transform CenterLocator = null;

	public override void Terminate ()
	{
		// The quit is requested before the base Terminate runs.
		if(GetResult() == 2)
		{
			Application.Quit();
		}

		base.Terminate ();
	}

	protected override void Awake()
	{
		base.Awake();

		UpdateStatus();
	}

	void UpdateStatus()
	{
		Vector3 lPosition	= Vector3.zero;
		lPosition.y			= Game.IsReleaseAd() ? 0.0f : -UI_Manager.AD_VIEW_SIZE.y * 0.6666667f;
		lPosition.x			= CenterLocator.localPosition.x;
		CenterLocator.localPosition = lPosition;
	}
}

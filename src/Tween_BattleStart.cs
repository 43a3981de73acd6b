/*
 * Plays the camera's opening sweep for a battle. Setup picks a CameraSetting and parks the camera
 * at its From point. Execute needs that setting: it disables CameraController and queues two
 * iTween moves, From to To in 3 seconds, then To to Start after a 3-second delay. OnFinish runs
 * when the second move completes, gives control back and sets the flag that IsFinish reports.
 */
using UnityEngine;
using System.Collections;

public class Tween_BattleStart : MonoBehaviour
{
	private bool mIsFinish;
	private CameraSetting mSetting;

	public void Setup()
	{
		mIsFinish = false;
		// Until the tutorial is finished, a fixed setting ID is used in place of the current
		// stage's route.
		if (TutorialManager.IsFinish()) {
			Stage stage = Stages.GetCurrentStage();
			mSetting = CameraSettings.GetSetting (stage.RouteID);
		}
		else {
			mSetting = CameraSettings.GetSetting (999);
		}
		Vector3 currentPos = transform.position;
		currentPos.x = mSetting.FromX;
		currentPos.y = mSetting.StartY;
		currentPos.z = mSetting.FromZ;
		transform.position = currentPos;
	}

	public void Execute()
	{
		mIsFinish = false;

		CameraController controller = GetComponent<CameraController>();
		controller.enabled = false;

		Vector3 startPos = transform.position;
		startPos.x = mSetting.StartX;
		startPos.y = mSetting.StartY;
		startPos.z = mSetting.StartZ;

		Vector3 fromPos = startPos;
		fromPos.x = mSetting.FromX;
		fromPos.y = mSetting.StartY;
		fromPos.z = mSetting.FromZ;

		transform.position = fromPos;

		Vector3 toPos = startPos;
		toPos.x = mSetting.ToX;
		toPos.y = transform.position.y;
		toPos.z = mSetting.ToZ;
		
		Hashtable hash = iTween.Hash(
			"position", toPos,
			"time",     3.0f,
			"isLocal",  false,
			"easetype", iTween.EaseType.easeInOutCubic
			);
		
		iTween.MoveTo (gameObject, hash);

		// The 3-second delay matches the first move's time, so this leg starts as that one ends.
		Hashtable hash2 = iTween.Hash(
			"position", startPos,
			"time",    1.0f,
			"delay",    3.0f,
			"isLocal",  false,
			"oncompletetarget", gameObject,
			"oncomplete", "OnFinish",
			"easetype", iTween.EaseType.easeInOutCubic
			);
		
		iTween.MoveTo (gameObject, hash2);
	}

	private void OnFinish()
	{
		CameraController controller = GetComponent<CameraController>();
		controller.enabled = true;
		controller.transform.position = new Vector3(mSetting.StartX, mSetting.StartY, mSetting.StartZ);
		FlickSensor sensor = GetComponent<FlickSensor> ();  
		sensor.SetScroll (new Vector2(-mSetting.StartX, -mSetting.StartZ));

		mIsFinish = true;
	}

	public bool IsFinish()
	{
		return mIsFinish;
	}
}

/*
 * Loops a hint motion for drag and drop. Start records the home position, and each Execute call
 * first returns there. It then loops a 1.5-second eased move, either in from FromPoint (MoveFrom)
 * or out to ToPoint (MoveTo).
 */
using UnityEngine;
using System.Collections;

public class Tween_DragAndDropAnimation : MonoBehaviour
{
	public Transform FromPoint;
	public Transform ToPoint;

	private Vector3 mHomePosition;

	public Vector3 GetHomePosition()
	{
		return mHomePosition;
	}

	public void Execute_From()
	{
		transform.position = mHomePosition;

		Hashtable hash = iTween.Hash(
			"position", FromPoint,
			"time",     1.5f,
			"isLocal",  false,
			"looptype", "loop",
			"easetype", iTween.EaseType.easeInOutCubic
			);
		
		iTween.MoveFrom (gameObject, hash);
	}

	public void Execute_To()
	{
		transform.position = mHomePosition;

		Hashtable hash = iTween.Hash(
			"position", ToPoint,
			"time",     1.5f,
			"isLocal",  false,
			"looptype", "loop",
			"easetype", iTween.EaseType.easeInOutCubic
			);
		
		iTween.MoveTo (gameObject, hash);
	}

	// Use this for initialization
	void Start () {
		mHomePosition = transform.position;
	}
}

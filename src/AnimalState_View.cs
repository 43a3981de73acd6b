/*
 * Shows the animal in its idle motion: Enter cross-fades to "idling000", and nothing happens per
 * frame.
 */
using UnityEngine;

using EL_FSM;

public class AnimalState_View : EL_FSMState<ANIMAL_STATE, AnimalController> {

	private const string MOTION_NAME = "idling000";

	private AnimalController mThis;

	public override void Enter(){
		mThis = GetThis();
		mThis.GetAnimation().CrossFade(MOTION_NAME);
	}

	public override void Update() {
	}

}

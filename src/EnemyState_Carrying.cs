/*
 * Carrying state that does nothing on entering or per frame.
 */
using UnityEngine;

public class EnemyState_Carrying : EL_FSMState<ENEMY_STATE,EnemyController>
{
	private const string MOTION_NAME = "idling000";
	
	public override void Enter()
	{
	}

	public override void Update()
	{
		return;
	}
}

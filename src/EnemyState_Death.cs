/*
 * On entering, spawns a death effect for three seconds, plays the death clip and destroys the
 * enemy.
 */
using UnityEngine;

public class EnemyState_Death : EL_FSMState<ENEMY_STATE,EnemyController>
{
	private const string MOTION_NAME = "death000";
	
	public override void Enter()
	{
		EnemyController aThis = GetThis();
		
		Transform aPrefab = (Transform)Resources.Load("Effects/Enemy_Death", typeof(Transform));
		Transform anEffect = Object.Instantiate(aPrefab, aThis.transform.position+Vector3.up*0.5f, Quaternion.identity) as Transform;
		aPrefab = null;
		Object.Destroy(anEffect.gameObject, 3.0f);
		
		Animation anAnimation = aThis.GetAnimation();
		anAnimation.Play(MOTION_NAME);
		
		// The delay is the clip's length, so the object lasts until the animation ends.
		Object.Destroy(GetThis().gameObject, anAnimation[MOTION_NAME].length);
	}

	public override void Update()
	{
		return;
	}
}

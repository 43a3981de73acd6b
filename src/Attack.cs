/*
 * Deals collider-based damage. The collider is on only between Enter and Exit, and each
 * EnemyController touched is damaged at most once per window.
 */
using UnityEngine;

public class Attack : AttackBase {

	public override void Enter() {
		if (!collider.enabled){
			collider.enabled	= true;
		}
	}

	public override void Exit()
	{
		base.Exit();
		if (collider.enabled){
			collider.enabled	= false;
		}
	}

	private void	OnTriggerEnter(Collider iCollider){
		EnemyController	ec	= iCollider.GetComponent<EnemyController>();
		Damage(ec);
	}

	protected override void Awake(){
		base.Awake();
		collider.enabled	= false;
	}
}

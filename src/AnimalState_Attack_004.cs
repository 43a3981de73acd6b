/*
 * Sends an attack at the target's position. On AttackEnter, if a target exists, an instance is
 * created at the effect locator, given its owner and the target's current position, and the
 * ATTACK_ELEPHANT sound plays. Each Enter also resets the attack motion's speed to 1.
 */
using UnityEngine;

/*
 * 動物のState
 * ゾウの処理
 */
public class AnimalState_Attack_004 : AnimalState_AttackBase
{
	public AnimalState_Attack_004 ()
	{
	}
	
	#region implemented abstract members of EL_FSMState
	
	public override void Enter ()
	{
		base.Enter ();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		mAttackController = new AttackController();
		
		mAttackController.SetUp( mAnimation[ ATTACK_MOTION_NAME ], 0.8f, 2.0f );
		
		mAttackController.AttackEnter += () => { Shoot(); };
		
		mAnimation[ ATTACK_MOTION_NAME ].speed = 1.0f;
	}
	
	private void Shoot ()
	{
		if( mThis.GetTarget() == null )
		{
			// No target means no attack and no sound this cycle.
			return;
		}
		
		Transform attackTransform = CreateAttack< Transform >();
		attackTransform.position = mThis.GetEffectLocator().position;
		
		Attack_004 attack = attackTransform.GetComponent<Attack_004>();
		attack.SetUp( mThis );
		attack.SetTargetPosition( mThis.GetTarget().transform.position );
		
		SoundManager.Play( SE.ATTACK_ELEPHANT );
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}

	#endregion
}

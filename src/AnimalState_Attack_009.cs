/*
 * Throws an attack toward the target. On AttackEnter, if a target exists, an instance is created
 * at the animal's position, given its owner and the target's current position, and the sound
 * plays. Update restarts the attack motion whenever the interval is full and the motion is not
 * playing, and Enter resets the motion speed to 1.
 */
using UnityEngine;

/*
 * クマのState
 */
public class AnimalState_Attack_009 : AnimalState_AttackBase
{
	public AnimalState_Attack_009()
	{

	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		mAttackController = new AttackController();
		
		mAttackController.SetUp( mAnimation[ ATTACK_MOTION_NAME ], 0.6f, 2.0f );
		
		mAttackController.AttackEnter += () => { Shoot(); };
		
		mAnimation[ ATTACK_MOTION_NAME ].speed = 1.0f;
	}
	
	private void Shoot()
	{
		if( mThis.GetTarget() == null )
		{
			// With no target, nothing is created and no sound plays.
			return;
		}
		
		Transform attackTransform = CreateAttack< Transform >();
		
		mAttack = null;
		
		attackTransform.localPosition = mThis.transform.position;
		
		Attack_009 attack = attackTransform.GetComponent<Attack_009>();
		attack.SetUp( mThis );
		attack.SetTargetPosition( mThis.GetTarget().transform.position );
		
		SoundManager.Play( SE.ATTACK_BEAR );
	}
	
	public override void Update ()
	{
		base.Update ();
		
		// The motion is never restarted while it is still playing.
		if( mThis.GetCurrentInterval() >= mThis.GetInterval()
		   && mAnimation.IsPlaying( ATTACK_MOTION_NAME ) == false )
		{
			mAnimation.CrossFade( ATTACK_MOTION_NAME );
			mThis.SetCurrentInterval( mThis.GetInterval() );
		}
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}

	#endregion
}

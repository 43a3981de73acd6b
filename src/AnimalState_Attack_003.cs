/*
 * Fires a projectile forward. On AttackEnter an attack instance is placed 1.5 units ahead of the
 * animal and given its owner and facing direction, with no target needed. Update restarts the
 * attack motion by itself whenever the interval has filled and the motion is not playing.
 */
using UnityEngine;

/*
 * 動物のState
 * ライノの処理
 */
public class AnimalState_Attack_003 : AnimalState_AttackBase
{
	public AnimalState_Attack_003 ()
	{

	}

	#region implemented abstract members of EL_FSMState

	public override void Enter ()
	{
		base.Enter ();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		mAttackController = new AttackController();
		
		mAttackController.SetUp( mAnimation[ ATTACK_MOTION_NAME ], 0.2f, 2.0f );
		
		mAttackController.AttackEnter += () => { Shoot(); };
	}
	
	private void Shoot ()
	{
		Transform attackTransform = CreateAttack< Transform >();
		Vector3 forward = mThis.transform.TransformDirection( Vector3.forward );
		// Spawn point example: an animal at (0,0,0) facing +Z places the instance at (0,0,1.5).
		attackTransform.position = mThis.transform.position + forward * 1.5f;
		
		Attack_003 attack = attackTransform.GetComponent<Attack_003>();
		attack.SetUp( mThis );
		attack.SetDirection( forward );
		
		SoundManager.Play( SE.ATTACK_RHINOCEROS );
	}
	
	public override void Update ()
	{
		base.Update ();
		
		// The interval must be full and the motion idle, so a motion that is already playing is
		// never restarted.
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

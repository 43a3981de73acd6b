/*
 * Runs a delayed projectile attack. When the attack motion starts, a new attack instance is
 * created and parented to the attack locator, so it moves with the animal. When the controller
 * raises AttackEnter, the instance is detached, set up with a range-sized collider, its owner and
 * the latest target position, and released. While mIsBeganShoot is true and mAttackTransform is
 * set, an instance has been made but not yet released. Attack_Exit and Exit destroy only such a
 * held instance, never one already released.
 */
using UnityEngine;

/*
 * 動物のState
 * ゴリラの処理
 */
public class AnimalState_Attack_002 : AnimalState_AttackBase
{
	/// <summary>
	/// Holds the created attack between motion start and release, and is cleared to null on
	/// release.
	/// </summary>
	private Transform mAttackTransform;
	
	/// <summary>
	/// Last known target position, refreshed at Enter, at motion start and at release, so the shot
	/// still has an aim point if the target is gone by release time.
	/// </summary>
	private Vector3 mTargetPosiotion;
	
	private bool mIsBeganShoot;
	
	public AnimalState_Attack_002 ()
	{
	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter ()
	{
		base.Enter ();

		LoadAttack( mThis.GetAnimal().GetID() );
		
		mAttackController = new AttackController();
		
		mAttackController.SetUp( mAnimation[ ATTACK_MOTION_NAME ], 0.75f, 2.0f );
		
		if( mThis.GetTarget() != null )
		{
			mTargetPosiotion = mThis.GetTarget().transform.position;
		}
		
		// Handlers are added to the controller created just above, so subscriptions from an
		// earlier Enter are not carried over.
		mAttackController.AttackEnter += () => { Shoot_Begin(); };
		mAttackController.AttackExit += () => { Attack_Exit(); };
		
		mIsBeganShoot = false;
	}
	
	protected override void OnStartAttackMotion ()
	{
		if( mAttackTransform != null )
		{
			// A held instance left from an earlier motion is discarded before a new one is made.
			GameObject.Destroy( mAttackTransform.gameObject );
		}
		
		if( mThis.GetTarget() == null )
		{
			// No target means no new instance is made this cycle.
			return;
		}
		
		mIsBeganShoot = true;
		
		if( mThis.GetTarget() != null )
		{
			mTargetPosiotion = mThis.GetTarget().transform.position;
		}
		
		mAttackTransform = CreateAttack<Transform>();
		mAttack = null;
		mAttackTransform.parent = mThis.GetAttackLocator();
		mAttackTransform.localPosition = Vector3.zero;
	}
	
	private void Shoot_Begin ()
	{
		// With no instance made at motion start there is nothing to release.
		if( mIsBeganShoot == false )
		{
			return;
		}
		
		// DetachChildren releases every child of the attack locator, not just this instance, and
		// from here the instance no longer follows the animal.
		mThis.GetAttackLocator().DetachChildren();
		
		SphereCollider collider = mAttackTransform.GetComponent<SphereCollider>();
		// The sphere collider's radius is taken straight from the animal's attack range.
		collider.radius = mThis.GetAttackRange();
		
		Attack_002 attack = mAttackTransform.GetComponent<Attack_002>();
		attack.SetUp( mThis );
		if( mThis.GetTarget() != null )
		{
			mTargetPosiotion = mThis.GetTarget().transform.position;
		}
		// If the target is gone at release, the position stored at motion start or at Enter is
		// used.
		attack.SetTargetPosition( mTargetPosiotion );
		
		mIsBeganShoot = false;
		// Clearing the reference gives up the released instance, so Attack_Exit and Exit will no
		// longer destroy it.
		mAttackTransform = null;
		
		SoundManager.Play( SE.ATTACK_GORILLA );
	}
	
	private void Attack_Exit ()
	{
		// An instance that was made but never released is destroyed when the controller raises
		// AttackExit.
		if( mIsBeganShoot && mAttackTransform != null )
		{
			mIsBeganShoot = false;
			GameObject.Destroy( mAttackTransform.gameObject );
		}
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	public override void Exit ()
	{
		base.Exit ();
		
		// Leaving the state mid-motion destroys a held, unreleased instance so it does not stay
		// under the locator.
		if( mIsBeganShoot == true && mAttackTransform != null )
		{
			mIsBeganShoot = false;
			GameObject.Destroy( mAttackTransform.gameObject );
		}
	}
	
	#endregion
}

/*
 * Sends an attack at the target. On AttackEnter, if a target exists, an instance is created at the
 * animal's position with a sphere collider whose radius is the attack range, given its owner and
 * the target's current position, and the sound plays. The latest instance and its Attack_016
 * component are kept in fields and replaced on each shot.
 */
using UnityEngine;

/*
 * ハゲワシのState
 */
public class AnimalState_Attack_016 : AnimalState_AttackBase
{
	private Transform mAttackTransform;
	
	private Attack_016 mAttack_016;
	
	public AnimalState_Attack_016 ()
	{
	}

	#region implemented abstract members of EL_FSMState

	public override void Enter ()
	{
		base.Enter ();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		mAttackController = new AttackController();
		
		mAttackController.SetUp( mAnimation[ ATTACK_MOTION_NAME ], 0.1f, 2.0f );
		
		mAttackController.AttackEnter += () => { Shoot(); };
	}
	
	private void Shoot ()
	{
		if( mThis.GetTarget() == null )
		{
			// No target means nothing is created and the fields keep the previous shot.
			return;
		}
		
		Transform attackTransform = CreateAttack< Transform >();
		mAttack = null;
		
		attackTransform.position = mThis.transform.position;
		SphereCollider collider = attackTransform.GetComponent<SphereCollider>();
		// The radius is taken straight from the animal's attack range.
		collider.radius = mThis.GetAttackRange();
		
		mAttackTransform = attackTransform;
		mAttack_016 = mAttackTransform.GetComponent<Attack_016>();
		mAttack_016.SetUp( mThis );
		mAttack_016.SetTargetPosition( mThis.GetTarget().transform.position );
		
		SoundManager.Play( SE.ATTACK_VULTURE );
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

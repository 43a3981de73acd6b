/*
 * Fires volleys over several frames. AttackEnter only arms the attack, and Update then creates
 * three attack instances side by side at the attack locator each time the 0.1-second wait has
 * built up. Each volley is placed lower than the last. Firing stops once the volley count reaches
 * the animal's level, or as soon as the target is lost.
 */
using UnityEngine;

/*
 * ワシのState
 */
public class AnimalState_Attack_013 : AnimalState_AttackBase
{
	private const float SHOOT_INTERVAL = 0.1f;
	
	private float mIntervalSeconds;
	
	/// <summary>
	/// Adds up frame time between volleys and is reset to zero after each volley.
	/// </summary>
	private float mSeconds;
	
	private bool mIsShoot;
	
	/// <summary>
	/// Volleys fired since the last AttackEnter; it also sets how far down each volley is placed.
	/// </summary>
	private int mShootCount;
	
	public AnimalState_Attack_013 ()
	{
	}

	#region implemented abstract members of EL_FSMState

	public override void Enter ()
	{
		base.Enter ();
		
		LoadAttack( mThis.GetAnimal().GetID() );

		mAttackController = new AttackController();
		
		mAttackController.SetUp( mAnimation[ ATTACK_MOTION_NAME ], 0.3f, 2.0f );
		
		mAttackController.AttackEnter += () => { Shoot(); };
	}
	
	private void Shoot()
	{
		mShootCount = 0;
		mIsShoot = true;
		
		SoundManager.Play( SE.ATTACK_EAGLE );
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if( mIsShoot == false )
		{
			return;
		}
		
		if( mThis.GetTarget() == null )
		{
			mIsShoot = false;
			return;
		}
		
		// The frame whose time first reaches 0.1 still returns here, so the volley fires on the
		// following frame.
		if( mSeconds < SHOOT_INTERVAL )
		{
			mSeconds += Time.deltaTime;
			return;
		}
		
		Vector3 left = mThis.transform.TransformDirection( Vector3.left );
		for( int id = 0; id < 3; ++ id )
		{
			Transform attackTransform = CreateAttack< Transform >();
			// Offset along the animal's left axis: id 0, 1 and 2 give +0.5, 0 and -0.5, so the
			// three shots sit left, centre and right.
			attackTransform.position = mThis.GetAttackLocator().position + left * ( 1 - id ) * 0.5f;
			attackTransform.position += mThis.transform.TransformDirection( Vector3.forward ) * SHOOT_INTERVAL;
			// Each volley drops 0.1 per earlier volley, so the third volley (count 2) sits 0.2
			// lower.
			attackTransform.position += Vector3.down * mShootCount * SHOOT_INTERVAL;

			Attack_013 attack = attackTransform.GetComponent<Attack_013>();
			attack.SetUp( mThis );
		}
		
		mAttack = null;
		
		mShootCount ++;
		mSeconds = 0.0f;
		
		// Level 3 gives three volleys of three, nine instances in all.
		if( mShootCount >= mThis.GetLevel() )
		{
			mIsShoot = false;
		}
	}

	public override void Exit ()
	{
		base.Exit ();
	}

	#endregion
}

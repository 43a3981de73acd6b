/*
 * Builds a sphere hit area centred on the animal and parented to it, sized to the attack range,
 * and builds an AttackController around it. Each AttackEnter spawns two effects at the animal,
 * each removed after 3 seconds, then plays the sound. The second effect is scaled on X and Z by
 * the attack range, the same value used for the collider radius.
 */
using UnityEngine;

/*
 * ライオンのState
 */
public class AnimalState_Attack_010 : AnimalState_AttackBase
{
	public AnimalState_Attack_010()
	{
	}

	#region implemented abstract members of EL_FSMState

	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack_010 attack = CreateAttack< Attack_010 >();
		attack.transform.parent = mThis.transform;
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		SphereCollider collider = attack.transform.GetComponent<SphereCollider>(); 
		// The radius equals the attack range, the same value that later scales the second effect.
		collider.radius = mThis.GetAttackRange();
		attack.SetUp( mThis );
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.7f, 2.0f );
		
		mAttackController.AttackEnter += CreateEffect;
	}
	
	private void CreateEffect()
	{
		Transform effect01 = (Transform)Resources.Load( "Effects/Unit_Attack_010_01", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect01, tr.position, tr.rotation ) as Transform;
		
		GameObject.Destroy( effectInstance.gameObject, 3.0f );
		
		
		Transform effect02 = (Transform)Resources.Load( "Effects/Unit_Attack_010_02", typeof( Transform ) );

		tr = mThis.transform;
		effectInstance
			= GameObject.Instantiate( effect02, tr.position, tr.rotation ) as Transform;

		// A range of 2 gives a scale of (2,1,2); Y is left at 1.
		Vector3 scale = Vector3.one;
		scale.x = mThis.GetAttackRange();
		scale.z = mThis.GetAttackRange();
		effectInstance.localScale = scale;

		// effectInstance now refers to the second effect, so this call schedules its removal; the
		// first effect's removal was scheduled above.
		GameObject.Destroy( effectInstance.gameObject, 3.0f );
		
		SoundManager.Play( SE.ATTACK_LION );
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

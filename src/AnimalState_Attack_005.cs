/*
 * Sets up an area attack around the animal. Enter creates one attack instance at the animal's
 * origin with a sphere collider sized to the attack range, and builds an AttackController around
 * it. On each AttackEnter, CreateEffect spawns two effects at the animal and plays the sound; the
 * second effect is scaled on X and Z by the attack range.
 */
using UnityEngine;

/*
 * ナマケモノのState
 */
public class AnimalState_Attack_005 : AnimalState_AttackBase
{
	public AnimalState_Attack_005 ()
	{
	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack_005 attack = CreateAttack< Attack_005 >();
		// Zero local position and identity rotation keep the hit area centred on the animal and
		// moving with it.
		attack.transform.parent = mThis.transform;
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		SphereCollider collider = attack.transform.GetComponent<SphereCollider>(); 
		collider.radius = mThis.GetAttackRange();
		attack.SetUp( mThis );
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.7f, 2.0f );
		
		mAttackController.AttackEnter += CreateEffect;
	}
	
	private void CreateEffect()
	{
		Transform effect01 = (Transform)Resources.Load( "Effects/Unit_Attack_005_01", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect01, tr.position, tr.rotation ) as Transform;
		
		// The first effect removes itself after 5 seconds.
		GameObject.Destroy( effectInstance.gameObject, 5.0f );
		
		
		Transform effect02 = (Transform)Resources.Load( "Effects/Unit_Attack_005_02", typeof( Transform ) );
		
		tr = mThis.transform;
		effectInstance
			= GameObject.Instantiate( effect02, tr.position, tr.rotation ) as Transform;

		// Example: an attack range of 3 gives a scale of (3,1,3); Y stays 1, so only the
		// horizontal size follows the range.
		Vector3 scale = Vector3.one;
		scale.x = mThis.GetAttackRange();
		scale.z = mThis.GetAttackRange() ;
		effectInstance.localScale = scale;
		
		SoundManager.Play( SE.ATTACK_SLOTH );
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

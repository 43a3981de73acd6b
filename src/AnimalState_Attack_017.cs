/*
 * Sets up a sphere hit area around the animal, sized to the attack range, and builds an
 * AttackController around it. On each AttackEnter it spawns one effect at the animal, scaled on X
 * and Z by the range and removed after 3 seconds, then plays the sound.
 */
using UnityEngine;

/*
 * カバのState
 */
public class AnimalState_Attack_017 : AnimalState_AttackBase
{
	public AnimalState_Attack_017()
	{

	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack attack = CreateAttack< Attack >();
		attack.transform.parent = mThis.transform;
		// Kept at the animal's origin so the sphere follows it.
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		SphereCollider collider = attack.transform.GetComponent<SphereCollider>(); 
		// The radius is the attack range, the same value later used to scale the effect.
		collider.radius = mThis.GetAttackRange();
		attack.SetUp( mThis );
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.5f, 2.0f );
		
		mAttackController.AttackEnter += CreateEffect;
	}
	
	private void CreateEffect()
	{
		Transform effect = (Transform)Resources.Load( "Effects/Unit_Attack_017", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect, tr.position, tr.rotation ) as Transform;

		// A range of 2.5 gives a scale of (2.5,1,2.5); Y stays 1.
		Vector3 scale = Vector3.one;
		scale.x = mThis.GetAttackRange();
		scale.z = mThis.GetAttackRange();
		effectInstance.localScale = scale;

		GameObject.Destroy( effectInstance.gameObject, 3.0f );
		
		SoundManager.Play( SE.ATTACK_HIPPOPTAMUS );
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

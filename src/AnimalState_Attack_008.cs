/*
 * Sets up a sphere hit area around the animal, sized to the attack range, and builds an
 * AttackController around it. On each AttackEnter it spawns a 3-second effect at the animal and
 * plays the sound. Here SetUp is called before the collider is resized, and mAttack is cleared
 * right after the instance is created.
 */
using UnityEngine;

/*
 * ハリネズミのState
 */
public class AnimalState_Attack_008 : AnimalState_AttackBase
{
	public AnimalState_Attack_008()
	{

	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack attack = CreateAttack< Attack >();
		
		mAttack = null;
		
		// Parenting at the animal's origin makes the sphere follow the animal.
		attack.transform.parent = mThis.transform;
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		attack.SetUp( mThis );
		SphereCollider collider = attack.transform.GetComponent<SphereCollider>(); 
		// The radius equals the attack range, so a range of 2.5 gives a sphere 5 across.
		collider.radius = mThis.GetAttackRange();
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.4f, 2.0f );
		
		mAttackController.AttackEnter += CreateEffect;
	}
	
	private void CreateEffect()
	{
		Transform effect = (Transform)Resources.Load( "Effects/Unit_Attack_008", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect, tr.position, tr.rotation ) as Transform;

		GameObject.Destroy( effectInstance.gameObject, 3.0f );

		SoundManager.Play( SE.ATTACK_HARINEZUMI );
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

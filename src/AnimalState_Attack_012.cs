/*
 * Sets up a sphere hit area at the animal's origin, sized to the attack range, and builds an
 * AttackController around it. On each AttackEnter it spawns a 3-second effect at the animal and
 * plays the sound.
 */
using UnityEngine;

/*
 * ハイエナのState
 */
public class AnimalState_Attack_012 : AnimalState_AttackBase
{
	public AnimalState_Attack_012()
	{

	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack attack = CreateAttack< Attack >();
		attack.transform.parent = mThis.transform;
		// Zero local position and identity rotation keep the sphere centred on the animal as it
		// moves.
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		SphereCollider collider = attack.transform.GetComponent<SphereCollider>(); 
		// The sphere's radius is the attack range, so a range of 3 reaches 3 from the centre in
		// local space.
		collider.radius = mThis.GetAttackRange();
		attack.SetUp( mThis );
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.1f, 2.0f );
		
		mAttackController.AttackEnter += CreateEffect;
	}
	
	private void CreateEffect()
	{
		Transform effect = (Transform)Resources.Load( "Effects/Unit_Attack_012", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect, tr.position, tr.rotation ) as Transform;

		// The effect removes itself after 3 seconds, and no field keeps a reference to it.
		GameObject.Destroy( effectInstance.gameObject, 3.0f );

		SoundManager.Play( SE.ATTACK_HYENA );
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

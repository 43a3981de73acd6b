/*
 * Sets up a box hit area reaching forward from the attack locator. Enter parents an attack
 * instance to the animal, moves it to the locator's world position, stretches its box collider
 * along Z to the attack range, and builds an AttackController around it. Each AttackEnter spawns a
 * 3-second effect at the animal and plays a sound.
 */
using UnityEngine;

/*
 * オオカミのState
 */
public class AnimalState_Attack_011 : AnimalState_AttackBase
{
	public AnimalState_Attack_011()
	{

	}

#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack attack = CreateAttack< Attack >();
		attack.transform.parent = mThis.transform;
		// The world position is set after parenting, so the instance starts at the locator and
		// then keeps that offset from the animal as it moves.
		attack.transform.position = mThis.GetAttackLocator().position;
		attack.transform.localRotation = Quaternion.identity;
		BoxCollider collider = attack.transform.GetComponent<BoxCollider>(); 
		
		Vector3 center = collider.center;
		// A range of 6 gives centre z 3 and size z 6, spanning 0 to 6 ahead of the instance.
		center.z = mThis.GetAttackRange() * 0.5f;
		collider.center = center;
		
		Vector3 size = collider.size;
		size.z = mThis.GetAttackRange();
		collider.size = size;
		attack.SetUp( mThis );
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.1f, 2.0f );
		
		mAttackController.AttackEnter += CreateEffect;
	}
	
	private void CreateEffect()
	{
		Transform effect = (Transform)Resources.Load( "Effects/Unit_Attack_011", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect, tr.position, tr.rotation ) as Transform;

		GameObject.Destroy( effectInstance.gameObject, 3.0f );
		
		SoundManager.Play( SE.ATTACK_WANI );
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

/*
 * Sets up a box-shaped hit area reaching forward from the animal. Enter creates an attack instance
 * at the animal's origin, stretches its box collider along Z to the attack range, and builds an
 * AttackController around it. Each AttackEnter spawns a short-lived effect at the animal and plays
 * the sound.
 */
using UnityEngine;

/*
 * チータのState
 */
public class AnimalState_Attack_007 : AnimalState_AttackBase
{
	public AnimalState_Attack_007()
	{

	}

#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack attack = CreateAttack< Attack >();
		attack.transform.parent = mThis.transform;
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		BoxCollider collider = attack.transform.GetComponent<BoxCollider>(); 
		
		Vector3 center = collider.center;
		// With the centre at half the range and the size equal to the range, the box runs from the
		// animal out to the range: range 4 gives centre z 2 and size z 4, covering local z 0 to 4.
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
		Transform effect = (Transform)Resources.Load( "Effects/Unit_Attack_007", typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect, tr.position, tr.rotation ) as Transform;

		// The effect removes itself after 3 seconds.
		GameObject.Destroy( effectInstance.gameObject, 3.0f );

		SoundManager.Play( SE.ATTACK_CHEETAH );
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

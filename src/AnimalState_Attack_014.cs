/*
 * Sets up a forward box hit area centred one attack range ahead of the animal, and keeps a
 * reference to its Attack_014 component. The effect is tied to AttackExit rather than AttackEnter,
 * so it appears when the attack ends. At that point the result of IsSucceeded chooses between two
 * effect paths.
 */
using UnityEngine;

/*
 * カメレオンのState
 */
public class AnimalState_Attack_014 : AnimalState_AttackBase
{
	private Attack_014 mAttack_014;
	
	public AnimalState_Attack_014()
	{

	}

	#region implemented abstract members of EL_FSMState
	
	public override void Enter()
	{
		base.Enter();
		
		LoadAttack( mThis.GetAnimal().GetID() );
		
		Attack_014 attack = CreateAttack< Attack_014 >();
		attack.transform.parent = mThis.transform;
		attack.transform.localPosition = Vector3.zero;
		attack.transform.localRotation = Quaternion.identity;
		BoxCollider collider = attack.transform.GetComponent<BoxCollider>(); 
		
		Vector3 center = collider.center;
		// With the centre at the full range and the size equal to the range, the box spans from
		// half to one and a half ranges ahead: range 4 covers z 2 to 6.
		center.z = mThis.GetAttackRange() * 1.0f;
		collider.center = center;
		
		Vector3 size = collider.size;
		size.z = mThis.GetAttackRange();
		collider.size = size;
		attack.SetUp( mThis );
		
		mAttack_014 = attack;
		
		mAttackController = new AttackController( attack.GetComponent<AttackBase>(), true );
		
		mAttackController.SetUp( mAnimation[ATTACK_MOTION_NAME], 0.1f, 2.0f );
		
		mAttackController.AttackExit += CreateEffect;
	}
	
	private void CreateEffect()
	{
		// A null component reference falls back to the second path, the same as a failed check.
		string path
			= mAttack_014 != null && mAttack_014.IsSucceeded() == true ?
				"Effects/Unit_Attack_014_01" : "Effects/Unit_Attack_014_02";
		Transform effect = (Transform)Resources.Load( path, typeof( Transform ) );
		
		Transform tr = mThis.transform;
		Transform effectInstance
			= GameObject.Instantiate( effect, tr.position, tr.rotation ) as Transform;

		// The effect is removed after 1.5 seconds.
		GameObject.Destroy( effectInstance.gameObject, 1.5f );
		
		SoundManager.Play( SE.ATTACK_CHAMELEON );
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

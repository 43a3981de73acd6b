/*
 * Drives an animal's support state by spawning two child objects and looping an attack motion.
 * Enter loads a support prefab whose path comes from the animal's ID, attaches it to the animal,
 * and sets up its Support_006 component with the controller. It sizes the support's sphere
 * collider to the attack range, spawns an effect under the animal, and plays a sound. Update
 * replays the motion and the effect whenever the motion is not playing. Terminate destroys both
 * spawned objects.
 */
using UnityEngine;

using EL_FSM;

public class AnimalState_Support_006 : EL_FSMState<ANIMAL_STATE, AnimalController> {

	protected const string MOTION_NAME = "attack000";

	private Animation	mAnimation;
	private Animation	mEffAnimation;
	private Transform	mEff;
	private Support_006	mSupport;

	public override void Enter()
	{
		// Cached here, but Update fetches it again if it is still null.
		mAnimation = GetThis().GetAnimation();

		// 前のを消す
		if (mSupport != null)
		{
			// Clears objects left from an earlier Enter so that re-entering without Terminate does
			// not stack a second support and effect.
			Object.Destroy(mSupport.gameObject);
		}
		if (mEff != null)
		{
			Object.Destroy(mEff.gameObject);
		}

		// サポートエフェクトデータの作成と設定
		string	path			= string.Format("Attacks/Support_{0:000}", GetThis().GetAnimal().GetID());
		// With {0:000} the ID is zero-padded to three digits, so ID 6 gives "Attacks/Support_006".
		Transform	original	= Resources.Load(path, typeof(Transform)) as Transform;
		Transform	supportTransform	= Object.Instantiate(original, GetThis().transform.position, GetThis().transform.rotation) as Transform;
		mSupport				= supportTransform.GetComponent<Support_006>();
		mSupport.transform.parent			= GetThis().transform;
		mSupport.transform.localPosition	= Vector3.zero;
		mSupport.transform.localRotation	= Quaternion.identity;

		// サポートデータの設定
		mSupport.SetUp(this.GetThis());

		// サポートするコライダのサイズ
		SphereCollider	attackArea	= mSupport.transform.GetComponent<SphereCollider>();
		// The trigger sphere's radius follows the controller's attack range.
		attackArea.radius	= GetThis().GetAttackRange();

		// サポータがサポートした時の演出
		Transform	eff	= (Transform)Resources.Load("Effects/Unit_Support_006", typeof(Transform));
		Transform	t	= GetThis().transform;
		mEff	= Object.Instantiate(eff, t.position, t.rotation) as Transform;
		mEff.transform.parent	= t;

		eff	= null;
		mEffAnimation	= mEff.GetComponentInChildren<Animation>();
		SoundManager.Play(SE.ATTACK_GAZELLE);
	}

	public override void Update()
	{
		// Until the animation is available, the frame only retries the lookup.
		if (mAnimation == null)
		{
			mAnimation	= GetThis().GetAnimation();
			return;
		}

		// Each time the motion is not playing, it is cross-faded in again and the effect animation
		// restarts, so the two loop together.
		if (!mAnimation.IsPlaying(MOTION_NAME))
		{
			mAnimation.CrossFade(MOTION_NAME);
			mEffAnimation.Stop();
			mEffAnimation.Play();
		}
	}

	/// <summary>
	/// Leaves the support and effect objects alive; only Terminate or the next Enter removes them.
	/// </summary>
	public override void Exit()
	{
	}

	public override void Terminate()
	{
		// サポートオブジェクト破壊
		if (mSupport != null)
		{
			Object.Destroy(mSupport.gameObject);
		}
		// サポートエフェクトオブジェクト破壊
		if (mEff != null)
		{
			Object.Destroy(mEff.gameObject);
		}
	}
}

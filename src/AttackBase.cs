/*
 * Holds an attack's owner, power and per-window hit set. SetUp takes power from the controller,
 * Decay scales it, and Damage hits each enemy only once until Exit clears the set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackBase : MonoBehaviour {

	public bool EnterOnAwake = true;

	private AnimalController	mAnimalController;
	private HashSet<EnemyController>	mAlreadyHit;
	private float				mPower;

	public virtual void		SetUp(AnimalController iAnimal){
		mAnimalController	= iAnimal;
		mPower				= mAnimalController.GetPower();
	}
	
	protected AnimalController	GetAnimalController(){
		return mAnimalController;
	}
	
	public void	Decay(float iDecayRate){
		// Compounds: two calls at 0.5 turn power 10 into 2.5.
		mPower	*= iDecayRate;
	}

	public bool Slow(EnemyController iEnemy, float iSlowRate, float iSlowSeconds){
		return iEnemy.Slow(mAnimalController,iSlowRate, iSlowSeconds );
	}
	
	public bool DurationDamege(EnemyController iEnemy, float iSeconds){
		return iEnemy.DurationDamege(mAnimalController, mPower, iSeconds);
	}

	public virtual void Enter(){}
	public virtual void Exit(){
		mAlreadyHit.Clear();
	}
	protected bool Damage(EnemyController iEnemy){
		if (iEnemy != null){
			// An enemy already in the set is skipped until Exit clears it.
			if (mAlreadyHit.Contains(iEnemy)){
				return false;
			}

			mAlreadyHit.Add(iEnemy);
			return iEnemy.Damage(mPower, mAnimalController.GetCostRate(), false);
		}
		return false;
	}

#region MONOBEHAVIOUR METHODS

	/// <summary>
	/// Enter runs on Start unless EnterOnAwake is false.
	/// </summary>
	private void	Start(){
		if (EnterOnAwake){
			Enter();
		}
	}
	protected virtual void Awake(){
		mAlreadyHit			= new HashSet<EnemyController>();
	}

#endregion

}

/*
 * Runs one enemy in battle, from spawn to death or goal. Awake caches the NavMeshAgent and clears
 * state. SetUp must come next: it sets HP and speed from the Enemy data, builds the model, creates
 * the state machine with four states, and creates a hidden HP gauge. Place then picks the start,
 * goal and waypoints and starts a coroutine that enables the agent and sends it off. Each frame,
 * Update runs the state machine, applies slows and damage over time, and shows the HP gauge and
 * hit flash. A BLOW request sends the enemy back along an arc to a stored knockback point, where
 * it is placed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EnemyController : MonoBehaviour
{
	/// <summary>
	/// Seconds the HP gauge stays visible after a hit that does not kill; each such hit restarts
	/// this count and Update runs it down.
	/// </summary>
	private const float HP_GAUGE_SECONDS = 3.0f;
	/// <summary>
	/// Attach points for carried crystals; ContactCrystal uses the current crystal count as the
	/// index, so the first crystal goes to locator 0, the second to locator 1, and so on.
	/// </summary>
	public Transform[] EnergyLocators;
	/// <summary>
	/// Selects the air start and goal tags, and makes NextDestination skip the halfway points and
	/// head straight for the goal.
	/// </summary>
	public bool IsFlyer = false;
	public int AvoidancePriority = 0;
	private bool mIsPlaced;
	/// <summary>
	/// Set once by Goal so the goal is handled a single time.
	/// </summary>
	private bool mIsGoal;
	/// <summary>
	/// Becomes true when NextDestination picks the goal; Goal requires it, and it lets
	/// ContactCrystal take crystals outside the crystal area.
	/// </summary>
	private bool mIsToGoal;
	private Vector3 mDestination = Vector3.zero;
	private NavMeshAgent mNavMeshAgent;
	private Transform mStartPoint;
	private Transform mGoalPoint;
	private Transform[] mHalfwayPoints;
	/// <summary>
	/// Stays null until SetUp creates it, so Update and the state queries need SetUp to have run.
	/// </summary>
	private EL_FSM<ENEMY_STATE, EnemyController> mFSM;
	private Animation mAnimation;
	private Enemy mEnemy;
	private float mCurrentHP = 0.0f;
	private float mMaxHP = 0.0f;
	private Transform mHPGaugeTransform;
	private UI_Gauge mHPGauge;
	private float mHPGaugeSeconds = 0.0f;
	private float mDamageFlashSeconds = 0.0f;
	/// <summary>
	/// Speed used by the agent and by progress counting; SetPause sets it to 0 and restores it from
	/// mBackupSpeed.
	/// </summary>
	private float mSpeed = 0.0f;
	private float mBackupSpeed = 0.0f;
	/// <summary>
	/// One entry per animal with an active slow, so each animal can apply only one slow at a time;
	/// the entry is removed when that slow finishes.
	/// </summary>
	private HashSet<AnimalController> mAlreadySlow = new HashSet<AnimalController>();
	private List<Slow> mSlows = new List<Slow>();
	/// <summary>
	/// Same rule as mAlreadySlow, but for damage over time.
	/// </summary>
	private HashSet<AnimalController> mAlreadyDurationDamege = new HashSet<AnimalController>();
	private List<DurationDamege> mDurationDameges = new List<DurationDamege>();
	private List<Crystal> mCrystals = new List<Crystal>();
	/// <summary>
	/// Index of the next halfway point to head for; NextDestination advances it.
	/// </summary>
	private int mHalfwayPointIndex = 0;
	private bool mIsCrystalArea;
	private bool mIsInTunnel = false;
	/// <summary>
	/// Progress measure: speed times seconds, added up while placed and reset to 0 by a BLOW.
	/// </summary>
	private float mArriveSecconds = 0.0f;
	private Material mNormalMaterial;
	private Material mFlashMaterial;
	private bool mIsFlash = false;
	private Transform mModel;
	private bool mIsTransformed = false;
	private Transform mUICaution = null;
	private bool mIsVisibleUICaution = false;
	private bool mIsKnockback = false;
	/// <summary>
	/// Point the enemy flies back to when blown; recorded by OnTunnelExit.
	/// </summary>
	private Vector3 mKnockbackPosition;
	/// <summary>
	/// Armed by a normal placement, then cleared by the next tunnel exit once it has recorded the
	/// knockback point.
	/// </summary>
	private bool mIsStoreKnockback = false;
	delegate void EventHandler();

	/// <summary>
	/// Reads the requested state, so this is true as soon as DEATH has been requested.
	/// </summary>
	public bool IsDead()
	{
		return (GetState() == ENEMY_STATE.DEATH);
	}
	
	public bool IsPlaced()
	{
		return mIsPlaced;
	}
	
	public bool IsBlow()
	{
		return (GetState() == ENEMY_STATE.BLOW);
	}

	public bool IsToGoal()
	{
		return mIsToGoal;
	}
	
	public bool IsInTunnel()
	{
		return mIsInTunnel;
	}
	
	public int GetCrystalCount()
	{
		return mCrystals != null ? mCrystals.Count : 0;
	}

	/// <summary>
	/// Clamps to 0..max; before SetUp the max is 0, so any value becomes 0.
	/// </summary>
	public void SetHP( float iHP )
	{
		mCurrentHP = Mathf.Clamp(iHP, 0.0f, mMaxHP);
	}
	
	public float GetHP()
	{
		return mCurrentHP;
	}

	/// <summary>
	/// Example: at 10 HP, AddHP(-25) clamps to exactly 0, and Damage relies on that exact 0 to
	/// detect death.
	/// </summary>
	public void AddHP( float iHP )
	{
		SetHP(GetHP()+iHP);
	}

	public NavMeshAgent GetNavMeshAgent()
	{
		return mNavMeshAgent;
	}

	public ENEMY_STATE GetState()
	{
		return mFSM.GetRequestState();
	}

	public Enemy GetEnemy()
	{
		return mEnemy;
	}

	public void SetCrystalArea( bool iIs )
	{
		mIsCrystalArea = iIs;
	}

	public bool IsCrystalArea()
	{
		return mIsCrystalArea;
	}
	
	public Animation GetAnimation()
	{
		return mAnimation;
	}

	public Vector3 GetNockbackPoint()
	{
		return mKnockbackPosition;
	}

	public Vector3 GetDestination()
	{
		return mDestination;
	}
	
	public float GetArriveSecconds()
	{
		return mArriveSecconds;
	}

	/// <summary>
	/// Example: base HP 200 with iEnemyRate 1.5 gives 300 max and current HP. Speed is not scaled
	/// by the rate. mEnemy must be set before UpdateModel, which reads it.
	/// </summary>
	public void SetUp( Enemy iEnemy, float iEnemyRate )
	{
		mIsKnockback = false;
		mIsStoreKnockback = false;
		mEnemy = iEnemy;
		mMaxHP = iEnemy.HP*iEnemyRate;
		mCurrentHP = mMaxHP;
		mSpeed = iEnemy.Speed;
		mBackupSpeed = mSpeed;
		mNavMeshAgent.speed = mSpeed;
		mIsTransformed = false;
		
		// On the first call mModel is null, so no transformation effect is spawned.
		UpdateModel(iEnemy.ID, 1);
		
		// A new state machine is built on every SetUp; no state is requested here.
		mFSM = new EL_FSM<ENEMY_STATE, EnemyController>();
		mFSM.Initialize(this);
		mFSM.AddState(ENEMY_STATE.APPROACH, new EnemyState_Approach());
		mFSM.AddState(ENEMY_STATE.CARRYING, new EnemyState_Carrying());
		mFSM.AddState(ENEMY_STATE.DEATH, new EnemyState_Death());
		mFSM.AddState(ENEMY_STATE.BLOW, new EnemyState_Blow());
		
		// The gauge starts hidden; Update shows it while mHPGaugeSeconds is above 0.
		mHPGaugeTransform = UI_Manager.CreateUI<Transform>("UI_HPEnemy");
		mHPGauge = mHPGaugeTransform.GetComponent<UI_Gauge>();
		mHPGaugeSeconds = 0.0f;
		mHPGauge.gameObject.SetActiveRecursively(false);
		
		mHalfwayPointIndex = 0;
		mIsPlaced  = false;
		
		// Puts the normal material back on every renderer tagged Enemy, which clears any flash.
		foreach( Renderer aRenderer in GetComponentsInChildren<Renderer>() )
		{
			if( aRenderer.gameObject.tag == "Enemy" )
			{
				aRenderer.sharedMaterial = mNormalMaterial;
			}
		}
	}
	
	/// <summary>
	/// Swaps the sharedMaterial only on renderers tagged Enemy, using the materials picked by the
	/// latest UpdateModel.
	/// </summary>
	public void Flash( bool iIsFlash )
	{		
		foreach( Renderer aRenderer in GetComponentsInChildren<Renderer>() )
		{
			if( aRenderer.gameObject.tag == "Enemy" )
			{
				aRenderer.sharedMaterial = (iIsFlash) ? mFlashMaterial : mNormalMaterial;
			}
		}
	}
	
	/// <summary>
	/// Hides the gauge only when pausing; after unpausing, Update shows it again if its timer is
	/// still running.
	/// </summary>
	public void SetPause( bool iIsPause )
	{
		if( mHPGauge != null && iIsPause )
		{
			mHPGauge.gameObject.SetActiveRecursively(false);
		}
		
		mSpeed = (iIsPause) ? 0.0f : mBackupSpeed;
	}
	
	/// <summary>
	/// Restarts at waypoint 0 even after a knockback. The ground halfway points are loaded for
	/// flyers as well, but NextDestination ignores them.
	/// </summary>
	public void Place()
	{
		mIsToGoal = false;
		
		mHalfwayPointIndex = 0;
		
		mStartPoint = GameObject.FindWithTag((IsFlyer) ? "Start_Air" : "Start_Ground").transform;
		mGoalPoint = GameObject.FindWithTag((IsFlyer) ? "Goal_Air" : "Goal_Ground").transform;
		mHalfwayPoints = BattleManager.GetMapManager().GetHalfwayPoint_Grounds();
		// NextDestination advances the index, so the first destination is halfway point 0 and the
		// index becomes 1.
		mDestination = NextDestination();
		
		// After a BLOW the enemy starts from the knockback point instead of the start point.
		Vector3 aPosition = mIsKnockback ? mKnockbackPosition : mStartPoint.position;
		
		StartCoroutine( PlaceCoroutine(aPosition, mStartPoint.rotation, mDestination) );
	}
	
	/// <summary>
	/// Example with three halfway points: successive calls return points 0, 1 and 2, then the goal,
	/// at which point mIsToGoal is set. Flyers get the goal on the first call.
	/// </summary>
	private Vector3 NextDestination()
	{
		Vector3 aDestination = Vector3.zero;
		
		if( IsFlyer || mHalfwayPointIndex >= mHalfwayPoints.Length )
		{
			aDestination = mGoalPoint.position;
			mIsToGoal = true;
		}
		else
		{
			aDestination = mHalfwayPoints[mHalfwayPointIndex].position;
			mHalfwayPointIndex++;
		}

		return aDestination;
	}
	
	/// <summary>
	/// Sets the position before enabling the agent and again one frame later. It then sets the
	/// destination and waits for the path to finish plus one more frame before marking the enemy
	/// placed, which Goal and progress counting depend on.
	/// </summary>
	private IEnumerator PlaceCoroutine( Vector3 iPosition, Quaternion iRotation, Vector3 iDestination )
	{
		mNavMeshAgent.transform.position = iPosition;
		mNavMeshAgent.transform.rotation = iRotation;
		mNavMeshAgent.enabled = true;
		yield return null;
		mNavMeshAgent.transform.position = iPosition;
		mNavMeshAgent.SetDestination(iDestination);
		while( mNavMeshAgent.pathPending )
		{
			yield return null;
		}
		yield return null;
		mIsPlaced = true;
		// Only a normal placement arms the knockback store; a placement after a knockback keeps
		// the point already stored.
		if( !mIsKnockback )
		{
			mIsStoreKnockback = true;
		}
		mIsKnockback = false;
	}
	
	/// <summary>
	/// Same as the full overload, with a hit effect spawned.
	/// </summary>
	public virtual bool Damage( float iDamage, float iCostRate, bool iIsValidTunnel )
	{
		return Damage( iDamage, iCostRate, iIsValidTunnel, true );
	}

	/// <summary>
	/// Returns true only when the hit was applied. It refuses if the enemy is being blown (checked
	/// on both the current and the requested state), already at 0 HP, or inside a tunnel when the
	/// attack is not valid in tunnels.
	/// </summary>
	public virtual bool Damage( float iDamage, float iCostRate, bool iIsValidTunnel, bool iIsCraeteHitEff )
	{
		//吹き飛ばし中はダメージをうけない
		if( mFSM.GetCurrentState() == ENEMY_STATE.BLOW )
		{
			return false;
		}		
		
		// Stops a second death from paying the cost reward and lowering the enemy count again.
		if( GetHP() == 0.0f )
		{
			return false;
		}
		
		if( !iIsValidTunnel && IsInTunnel() )
		{
			return false;
		}
		
		if( IsBlow() )
		{
			return false;
		}
		
		// With the debug no-damage switch on, HP is unchanged, but the flash still happens and
		// true is returned.
		if( !GameDebug.IsNoDamage() )
		{
			AddHP(-iDamage);
		}
		
		Flash( true );
		
		if( GetHP() == 0.0f )
		{
			//死亡
			mHPGaugeSeconds = 0.0f;
			mDamageFlashSeconds = 0.0f;
			ChangeState( ENEMY_STATE.DEATH );
			// The reward is truncated: Cost 15 at rate 0.5 gives 7.5, which becomes 7.
			BattleManager.AddCost((int)(mEnemy.Cost*iCostRate));
			BattleManager.AddEnemyCount(-1);
			
			SoundManager.Play(SE.ENEMY_DETH);
			
			Transform aEffectPrefab = (Transform)Resources.Load("Effects/Energy", typeof(Transform));
			SceneManager.Instantiate(aEffectPrefab, transform.position, Quaternion.identity);
		}
		else
		{
			// For the enemy with ID 8, switches once to the level 2 model when HP falls to half or
			// less; for example, at 300 max this happens at 150 HP.
			if( mEnemy.ID == 8 && !mIsTransformed && GetHP()/mMaxHP <= 0.5f )
			{
				mIsTransformed = true;
				UpdateModel(mEnemy.ID, 2);
			}
			
			// Restarts the gauge timer and a 0.5 s flash timer; Update turns the flash off when
			// the flash timer reaches 0.
			mHPGaugeSeconds = HP_GAUGE_SECONDS;
			mDamageFlashSeconds = 0.5f;
			mIsFlash = true;
			
			if( iIsCraeteHitEff )
			{
				Transform aEffectPrefab = (Transform)Resources.Load("Effects/Enemy_Hit", typeof(Transform));
				Transform anEffect = Instantiate(aEffectPrefab, transform.position, Quaternion.identity) as Transform;
				aEffectPrefab = null;
				
				// Places the effect on the collider bounds at the point nearest the main camera,
				// but keeps the enemy's own x.
				Vector3 aPoint = collider.ClosestPointOnBounds(Camera.main.transform.position);
				aPoint.x = transform.position.x;
				anEffect.position = aPoint;
				Destroy(anEffect.gameObject, 1.3f);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false if the enemy is dead or this animal already has a slow on it. The effect
	/// depends on the animal's ID: it is parented so it follows the enemy and is removed after the
	/// slow's length. Other IDs get the slow with no effect.
	/// </summary>
	public bool Slow( AnimalController iAnimal, float iSlowRate, float iSlowSeconds )
	{
		//死亡
		if( GetHP() == 0.0f )
		{
			return false;
		}
		
		if( mAlreadySlow.Contains(iAnimal) )
		{
			return false;
		}
		
		mAlreadySlow.Add(iAnimal);
		
		mSlows.Add(new Slow(iAnimal, iSlowRate, iSlowSeconds));
		
		switch( iAnimal.GetAnimal().ID )
		{
			case 4:
			{
				Transform aPrefab = (Transform)Resources.Load("Effects/Enemy_Hit_Splash", typeof(Transform));
				Transform anEffect = Instantiate(aPrefab, transform.position+Vector3.up*0.1f, Quaternion.identity) as Transform;
				anEffect.parent = transform;
				aPrefab = null;
				Destroy(anEffect.gameObject, iSlowSeconds);
				break;
			}
			
			case 5:
			{
				Transform aPrefab = (Transform)Resources.Load("Effects/Enemy_Hit_Slow", typeof(Transform));
				Transform anEffect = Instantiate(aPrefab, transform.position+Vector3.up*0.5f, Quaternion.identity) as Transform;
				anEffect.parent = transform;
				aPrefab = null;
				Destroy(anEffect.gameObject, iSlowSeconds);
				break;
			}
			
			case 15:
			{
				Transform aPrefab = (Transform)Resources.Load("Effects/Enemy_Hit_Charm", typeof(Transform));
				Transform anEffect = Instantiate(aPrefab, transform.position+Vector3.up*0.5f, Quaternion.identity) as Transform;
				anEffect.parent = transform;
				aPrefab = null;
				Destroy(anEffect.gameObject, iSlowSeconds);
				break;
			}
			
			default:
			{
				break;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Same one-per-animal rule as Slow; the ticks are applied in Update through Damage.
	/// </summary>
	public bool DurationDamege( AnimalController iAnimal, float iDamage, float iSeconds )
	{
		//死亡
		if( GetHP() == 0.0f )
		{
			return false;
		}
		
		if( mAlreadyDurationDamege.Contains(iAnimal) )
		{
			return false;
		}
		
		mAlreadyDurationDamege.Add(iAnimal);
		
		mDurationDameges.Add(new DurationDamege(iAnimal, iDamage, iSeconds));
		
		switch( iAnimal.GetAnimal().ID )
		{
			case 10:
			{
				Transform aPrefab = (Transform)Resources.Load("Effects/Enemy_Hit_Numbness", typeof(Transform));
				Transform anEffect = Instantiate(aPrefab, transform.position+Vector3.up*0.5f, Quaternion.identity) as Transform;
				anEffect.parent = transform;
				aPrefab = null;
				Destroy(anEffect.gameObject, iSeconds);
				break;
			}
			
			default:
				break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Replaces the model. If one already exists, it is destroyed and a transformation effect plays
	/// for 2 s. The new model sits at the local origin, and the animation and both materials are
	/// taken from the new level.
	/// </summary>
	public virtual void UpdateModel( int iID, int iLevel )
	{
		if( mModel != null )
		{
			Destroy(mModel.gameObject);
			
			Transform aPrefab = (Transform)Resources.Load("Effects/Enemy_Transformation", typeof(Transform));
			Transform anEffect = Instantiate(aPrefab, transform.position+Vector3.up*0.5f, Quaternion.identity) as Transform;
			anEffect.parent = transform;
			aPrefab = null;
			Destroy(anEffect.gameObject, 2.0f);
		}
		
		Transform aModelPrefab = mEnemy.GetModel(iLevel);
		mModel = Instantiate(aModelPrefab) as Transform;
		aModelPrefab = null;
		mModel.parent = transform;
		mModel.localPosition = Vector3.zero;
		mModel.localRotation = Quaternion.identity;
		mAnimation = mModel.GetComponentInChildren<Animation>();
		
		mNormalMaterial = mEnemy.GetSharedMaterial(iLevel);
		mFlashMaterial = BattleManager.GetFlashMaterial(mEnemy.GetLevelID(iLevel));
	}

	/// <summary>
	/// Does nothing before SetUp, which leaves mEnemy null. It refuses a second DEATH, and a BLOW
	/// while already blown or dead. An accepted BLOW resets progress, unplaces the enemy, clears
	/// the goal flag and marks a knockback, so the next Place starts from the knockback point.
	/// </summary>
	public virtual void ChangeState( ENEMY_STATE iState )
	{
		if( mEnemy == null )
		{
			return;
		}
		
		//二回以上の多重死亡禁止
		if( iState == ENEMY_STATE.DEATH && IsDead() )
		{
			return;
		}
		
		if( iState == ENEMY_STATE.BLOW )
		{
			if( IsBlow() )
			{
				return;
			}
			
			if( IsDead() )
			{
				return;
			}
			
			mArriveSecconds = 0.0f;
			mIsPlaced = false;
			mIsToGoal = false;
			mIsKnockback = true;
		}
		mFSM.ChangeState(iState);
	}

	/// <summary>
	/// Full once the crystal count reaches the enemy's StealCount.
	/// </summary>
	public bool IsFullSteal()
	{
		return mCrystals.Count >= mEnemy.StealCount;
	}

	/// <summary>
	/// Takes a crystal only while there is room, and only inside the crystal area or once heading
	/// to the goal.
	/// </summary>
	private void ContactCrystal( Crystal iCrystal )
	{
		if( IsFullSteal() )
		{
			return;
		}
		
		if( !IsCrystalArea() && !mIsToGoal )
		{
			return;
		}
		
		iCrystal.TakeOut(this, EnergyLocators[mCrystals.Count]);
		mCrystals.Add(iCrystal);
	}

	/// <summary>
	/// Runs once, and only for a placed, living enemy heading to the goal. Carrying 2 crystals
	/// gives AddEnergy(-2). It then lowers the enemy count and destroys the crystals and the enemy
	/// itself.
	/// </summary>
	private void Goal()
	{
		if( !mIsPlaced )
		{
			return;
		}
		
		if( !mIsToGoal )
		{
			return;
		}
		
		if( mIsGoal )
		{
			return;
		}
		
		if( IsDead() )
		{
			return;
		}
		
		mIsGoal = true;
		if( mCrystals.Count > 0 )
		{
			BattleManager.AddEnergy(-mCrystals.Count);
			SoundManager.Play(SE.ENEMY_GOAL);
		}
		
		BattleManager.AddEnemyCount(-1);
		foreach( Crystal aCrystal in mCrystals )
		{
			Destroy(aCrystal.gameObject);
		}	
		Destroy(gameObject);
	}

	/// <summary>
	/// Advances to the next waypoint, or the goal, unless the enemy is being blown.
	/// </summary>
	private void OnHalfwayPoint()
	{
		if( IsBlow() )
		{
			return;
		}
		
		mDestination = NextDestination();
		mNavMeshAgent.SetDestination(mDestination);
		return;
	}
	
	void Update()
	{
		// The state machine updates before the pause and battle checks, so states keep running
		// while paused.
		mFSM.Update();
		
		if( BattleManager.IsPause() )
		{
			return;
		}
		
		if( !BattleManager.IsBattle() )
		{
			return;
		}
		
		if( mIsPlaced )
		{
			// Example: speed 3.5 over a 0.02 s frame adds 0.07.
			mArriveSecconds +=  mSpeed * Time.deltaTime;
		}
		
		if( mNavMeshAgent.enabled )
		{
			if( mSlows.Count > 0 )
			{
				// Slows chain in list order, each taking the speed left by the one before it.
				// Finished slows leave the animal set before being removed, so that animal can
				// slow the enemy again.
				float aSeconds = Time.deltaTime;
				float aSpeed = mSpeed;
				foreach( Slow aSlow in mSlows )
				{
					aSpeed = aSlow.Update(aSpeed, aSeconds);
					if( aSlow.IsFinish() )
					{
						mAlreadySlow.Remove(aSlow.GetAnimal());
					}
				}
				mSlows.RemoveAll( (aSlow)=>{ return aSlow.IsFinish(); } );
				mNavMeshAgent.speed = aSpeed;
			}
			else if( mNavMeshAgent.speed != mSpeed )
			{
				mNavMeshAgent.speed = mSpeed;
			}
		}
		
		// Each tick goes through Damage, valid in tunnels and without a hit effect, and pays the
		// source animal's cost rate if the tick kills.
		if( mDurationDameges.Count > 0 )
		{
			float aSeconds = Time.deltaTime;
			foreach( DurationDamege aDurationDamege in mDurationDameges )
			{
				Damage(aDurationDamege.GetDamage(aSeconds), aDurationDamege.GetAnimal().GetCostRate(), true, false);
				if( aDurationDamege.IsFinish() )
				{
					mAlreadyDurationDamege.Remove(aDurationDamege.GetAnimal());
				}
			}
			mDurationDameges.RemoveAll( (aDurationDamege)=>{ return aDurationDamege.IsFinish(); } );
		}
		
		if( mHPGaugeSeconds > 0.0f )
		{
			// Turns the viewport position (0 to 1) into centred UI units. For a base width of 960,
			// viewport x 0.75 gives 240. The gauge then sits 35 units higher.
			Vector3 aScreenPos = Camera.main.WorldToViewportPoint(transform.position);
			Vector3 aUIPos = mHPGaugeTransform.localPosition;
			aUIPos.x = (aScreenPos.x - 0.5f) * UI_Manager.BASED_RESOLUTION.x;
			aUIPos.y = (aScreenPos.y - 0.5f) * UI_Manager.BASED_RESOLUTION.y;
			aUIPos.y += 35.0f;
			mHPGaugeTransform.localPosition = aUIPos;
			
			mHPGauge.SetValue(GetHP()/mMaxHP);
			
			if( !mHPGauge.gameObject.active )
			{
				mHPGauge.gameObject.SetActiveRecursively(true);
			}
		}
		else if( mHPGauge.gameObject.active )
		{
			mHPGauge.gameObject.SetActiveRecursively(false);
		}
		
		if( mIsFlash )
		{
			if( mDamageFlashSeconds == 0.0f )
			{
				mIsFlash = false;
				Flash(false);
			}
		}
		
		// Timers count down after being used, and are clamped so they rest at exactly 0.
		mHPGaugeSeconds = Mathf.Max(mHPGaugeSeconds-Time.deltaTime, 0.0f);
		mDamageFlashSeconds = Mathf.Max(mDamageFlashSeconds-Time.deltaTime, 0.0f);
	}
	
	/// <summary>
	/// Only records the request; LateUpdate creates, shows, hides and positions the marker.
	/// </summary>
	public void SetVisibleUICaution( bool iIsVisible )
	{
		mIsVisibleUICaution = iIsVisible;
	}
	
	/// <summary>
	/// Runs after Update, so the marker follows the enemy's final position for the frame. The
	/// marker is created on first use and sits 80 UI units above the enemy.
	/// </summary>
	private void LateUpdate()
	{
		if( mIsVisibleUICaution )
		{
			if( mUICaution == null )
			{
				mUICaution = UI_Manager.CreateUI<Transform>("UI_Caution");
			}
			
			if( !mUICaution.gameObject.active )
			{
				mUICaution.gameObject.SetActiveRecursively(true);
			}
			
			Vector3 aScreenPos = Camera.main.WorldToViewportPoint(transform.position);
			Vector3 aUIPos = mUICaution.localPosition;
			aUIPos.x = (aScreenPos.x-0.5f)*UI_Manager.BASED_RESOLUTION.x;
			aUIPos.y = (aScreenPos.y-0.5f)*UI_Manager.BASED_RESOLUTION.y;
			aUIPos.y += 80.0f;
			aUIPos.z = 0.0f;
			
			// The marker's screen position, from its UI position.
			Vector3 aMarkerScreenPos = new Vector3((aUIPos.x/UI_Manager.BASED_RESOLUTION.x+0.5f)*Screen.width, (aUIPos.y/UI_Manager.BASED_RESOLUTION.y+0.5f)*Screen.height, 0.0f);
			// When the marker would be off screen it is clamped in from each edge of the UI by a
			// 30-pixel margin in UI units.
			if( !(0.0f <= aMarkerScreenPos.x && aMarkerScreenPos.x <= Screen.width && 0.0f <= aMarkerScreenPos.y && aMarkerScreenPos.y <= Screen.height) )
			{
				// Example: base width 960 on a 1920-pixel screen makes the margin 30 × 0.5 = 15 UI
				// units, so x is clamped to -465..465.
				aUIPos.x = Mathf.Clamp(aUIPos.x, 
					UI_Manager.BASED_RESOLUTION.x*-0.5f+30.0f*(UI_Manager.BASED_RESOLUTION.x/(float)Screen.width), 
					UI_Manager.BASED_RESOLUTION.x*0.5f-30.0f*(UI_Manager.BASED_RESOLUTION.x/(float)Screen.width));
				aUIPos.y = Mathf.Clamp(aUIPos.y, 
					UI_Manager.BASED_RESOLUTION.y*-0.5f+30.0f*(UI_Manager.BASED_RESOLUTION.y/(float)Screen.height), 
					UI_Manager.BASED_RESOLUTION.y*0.5f-30.0f*(UI_Manager.BASED_RESOLUTION.y/(float)Screen.height));
			}
			
			mUICaution.localPosition = aUIPos;
		}
		else if( mUICaution != null && mUICaution.gameObject.active )
		{
			mUICaution.gameObject.SetActiveRecursively(false);
		}
	}
	

	/// <summary>
	/// Only colliders on the tunnel layer matter to the trigger handlers.
	/// </summary>
	private void OnTriggerEnter( Collider iCollider )
	{
		GameObject anObj = iCollider.gameObject;
		
		//トンネルエントリー
		if( anObj.layer == (int)Game.Layer.TUNNEL )
		{
			OnTunnelEnter();
		}
	}

	private void OnTriggerStay( Collider iCollider )
	{		
		GameObject anObj = iCollider.gameObject;
		
		//トンネル滞在
		if( anObj.layer == (int)Game.Layer.TUNNEL )
		{
			OnTunnelStay();
		}
	}
	
	private void OnTriggerExit( Collider iCollider )
	{
		GameObject anObj = iCollider.gameObject;
		
		//トンネル退出	
		if( anObj.layer == (int)Game.Layer.TUNNEL )
		{
			OnTunnelExit();
		}
	}

	private void OnTunnelEnter()
	{
		if( mIsInTunnel )
		{
			return;
		}
		
		mIsInTunnel = true;
	}
	
	/// <summary>
	/// Sets the flag again while inside a tunnel trigger if an exit from another, overlapping
	/// tunnel cleared it.
	/// </summary>
	private void OnTunnelStay()
	{
		if( mIsInTunnel )
		{
			return;
		}
		
		mIsInTunnel = true;
	}
	
	/// <summary>
	/// The first exit after a normal placement records the current position as the knockback point.
	/// </summary>
	private void OnTunnelExit()
	{
		if( !mIsInTunnel )
		{
			return;
		}
		
		mIsInTunnel = false;
		
		if( mIsStoreKnockback )
		{
			mIsStoreKnockback = false;
			mKnockbackPosition = transform.position;
		}
	}

	/// <summary>
	/// Ends the state machine and destroys the gauge and caution marker created through UI_Manager.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if( mFSM != null )
		{
			mFSM.Terminate();
		}
		
		if( mHPGaugeTransform != null )
		{
			Destroy(mHPGaugeTransform.gameObject);
		}
		
		if( mUICaution != null )
		{
			Destroy(mUICaution.gameObject);
		} 
		
		mFSM = null;

		mHPGaugeTransform = null;
		mHPGauge = null;
	}
	
	/// <summary>
	/// Unity runs this when the object is created, before SetUp, which needs the cached
	/// mNavMeshAgent to set its speed.
	/// </summary>
	private void Awake()
	{
		mIsPlaced = false;
		mIsInTunnel = false;
		mDestination = Vector3.zero;
		mNavMeshAgent = GetComponent<NavMeshAgent>();
		mStartPoint = null;
		mHalfwayPoints = null;
		mFSM = null;
		mAnimation = null;
		mEnemy = null;
		mCurrentHP = 0.0f;
		mHPGaugeTransform = null;
		mHPGauge = null;
		mHPGaugeSeconds = 0.0f;
		mDamageFlashSeconds = 0.0f;
		mSpeed = 0.0f;
		mBackupSpeed = 0.0f;
		mAlreadySlow = new HashSet<AnimalController>();
		mSlows = new List<Slow>();
		mAlreadyDurationDamege = new HashSet<AnimalController>();
		mDurationDameges = new List<DurationDamege>();
		mCrystals = new List<Crystal>();
		mHalfwayPointIndex = 0;
		
		mIsFlash = false;
		
		mUICaution = null;
		mIsVisibleUICaution = false;
	}
}

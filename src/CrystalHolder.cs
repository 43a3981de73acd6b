/*
 * Spawns one crystal per stage energy at the Slots, keeps a list of enemies inside its trigger,
 * and decides what happens to each crystal that touches the trigger. An untaken crystal goes to
 * the first listed enemy that can still steal; otherwise the crystal is taken back in. Update
 * scales a particle burst by the share of energy stolen. It also switches to pinch music and shows
 * a caution marker when a thief outside the area nears its destination on the way to the goal.
 * mEnemies, mCrystals and mParticleSystem are created in Start, and the trigger and Update code
 * depends on them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalHolder : MonoBehaviour
{	
	/// <summary>
	/// One slot per crystal; Start reads Slots[0] through Slots[EnergyCount - 1], so the array
	/// needs at least that many entries.
	/// </summary>
	public Transform[]		Slots			= null;
	/// <summary>
	/// Set from the stage's EnergyCount in Start and used in Update as the denominator of the
	/// stolen fraction.
	/// </summary>
	private int				mCrystalCount	= 1;
	private Crystal[]                   mCrystals               = null;
	/// <summary>
	/// Enemies currently inside this trigger; IsRemove prunes the list before any crystal is
	/// offered to them.
	/// </summary>
	private List<EnemyController>	mEnemies;
	private ParticleSystem          mParticleSystem         = null;
	/// <summary>
	/// Last stolen-energy count read from BattleManager; the particle burst plays only when that
	/// count changes.
	/// </summary>
	private int                     mStoleCrystalCount      = 0;
	
	void OnTriggerEnter( Collider iCollider )
	{
		// Enemy layers mark the enemy as inside the crystal area, while the crystal layer decides
		// who gets the crystal.
		if(iCollider.gameObject.layer == (int)Game.Layer.ENEMY_GROUND ||
		   iCollider.gameObject.layer == (int)Game.Layer.ENEMY_AIR)
		{
			EnemyController lEnemy = iCollider.transform.GetComponent<EnemyController>();
			if(lEnemy != null)
			{
				lEnemy.SetCrystalArea( true );
				mEnemies.Add( lEnemy );
			}
		}
		else if(iCollider.gameObject.layer == (int)Game.Layer.CRYSTAL)
		{
			// Dropping destroyed, dead and out-of-area enemies first keeps a crystal from being
			// handed to them.
			mEnemies.RemoveAll( IsRemove );

			Crystal lCrystal = iCollider.gameObject.GetComponent<Crystal>();
			if(lCrystal == null)	return;

			if( !lCrystal.IsStole() )
			{
				// Only the first enemy in entry order with steal capacity left gets
				// ContactCrystal, and the early return skips TakeIn.
				foreach( EnemyController lEnemy in mEnemies )
				{
					if(lEnemy != null && !lEnemy.IsFullSteal())
					{
						lEnemy.SendMessage( "ContactCrystal", lCrystal );
						return;
					}
				}
			}

			// 誰かが盗んでかつ食われていない
			lCrystal.TakeIn();
		}
	}
	
	/// <summary>
	/// Repeats the hand-off from OnTriggerEnter on every physics step while a crystal stays inside,
	/// so an enemy that arrives later or regains capacity can still pick it up.
	/// </summary>
	void OnTriggerStay( Collider iCollider )
	{
		if(iCollider.gameObject.layer == (int)Game.Layer.CRYSTAL)
		{
			mEnemies.RemoveAll( IsRemove );
			
			Crystal lCrystal = iCollider.gameObject.GetComponent<Crystal>();
			if(lCrystal == null)	return;
			
			if( !lCrystal.IsStole() )
			{
				foreach( EnemyController lEnemy in mEnemies )
				{
					if(lEnemy != null && !lEnemy.IsFullSteal())
					{
						lEnemy.SendMessage( "ContactCrystal", lCrystal );
						return;
					}
				}
			}
			
			// 誰かが盗んでかつ食われていない
			lCrystal.TakeIn();
		}
	}

	/// <summary>
	/// Predicate for RemoveAll: true for a destroyed reference, a dead enemy, or one whose
	/// crystal-area flag is off.
	/// </summary>
	bool IsRemove( EnemyController iEnemy )
	{
		return iEnemy == null || iEnemy.IsDead() || !iEnemy.IsCrystalArea();
	}
	
	/// <summary>
	/// Any collider carrying an EnemyController, whatever its layer, clears its area flag and
	/// leaves the list.
	/// </summary>
	void OnTriggerExit( Collider iCollider )
	{
		EnemyController lEnemy = iCollider.transform.GetComponent<EnemyController>();
		if(lEnemy != null)
		{
			lEnemy.SetCrystalArea( false );
			mEnemies.Remove ( lEnemy );
		}
	}

	void Update()
	{
		if(SceneManager.IsChangeScene())				return;
		if(BattleManager.IsPause())						return;
		if(!BattleManager.IsBattle())					return;

		// Example: with 4 crystals and 1 stolen, startSize becomes 3 * (1 - 1/4) = 2.25; with all
		// 4 stolen it becomes 0.
		if(mStoleCrystalCount != BattleManager.GetStoleEnergy())
		{
			mStoleCrystalCount = BattleManager.GetStoleEnergy();

			mParticleSystem.startSize = 3.0f * ( 1.0f - (float)mStoleCrystalCount / mCrystalCount );
			mParticleSystem.Play ();
		}

		// Starts as normal battle music each frame; any one qualifying thief below switches it to
		// the pinch track.
		BGM lBGM = BGM.BATTLE;

		foreach( Crystal lCrystal in mCrystals )
		{
			if(lCrystal == null || !lCrystal.IsStole())	continue;

			EnemyController lEnemy = lCrystal.GetThief();
			// Thieves still inside the crystal area are skipped and keep whatever caution state
			// they had.
			if( lEnemy.IsCrystalArea() )	continue;
			
			NavMeshAgent lNavMeshAgent = lEnemy.GetNavMeshAgent();
			// The thief counts as close within 8 units of its NavMesh destination; a disabled
			// agent always takes the else branch and hides the caution.
			if(lNavMeshAgent.enabled && lNavMeshAgent.remainingDistance <= 8.0f)
			{
				// 目的地に近付いてきた場合はゴールに向かっている時のみ
				if( !lEnemy.IsToGoal() )			continue;

				lBGM = BGM.BATTLE_PINCH;
				lEnemy.SetVisibleUICaution( true );

			}
			else
			{
				lEnemy.SetVisibleUICaution( false );
			}
		}

		// Playing only on a change keeps the track from restarting every frame.
		if(lBGM != SoundManager.GetCurrentBGM())
		{
			SoundManager.Play( lBGM, 0.5f );
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Each crystal is placed 1 unit above its slot, parented under the scene root and taken in
		// at once, before the enemy list and particles are prepared.
		Stage lStage = Stages.GetCurrentStage();
		mCrystalCount = lStage.EnergyCount;

		Crystal lPrefab = Resources.Load( "Maps/Crystal", typeof(Crystal) ) as Crystal;
		
		mCrystals	= new Crystal[ mCrystalCount ];

		for(int i = 0; i < mCrystalCount; ++i)
		{
			Vector3 lPosition	= Slots[i].position + Vector3.up * 1.0f;
			Crystal lInstance	= (Crystal)Instantiate( lPrefab, lPosition, Slots[i].rotation );
			lInstance.transform.parent = SceneManager.GetSceneRoot();

			mCrystals[i] = lInstance;
			mCrystals[i].SetUp( Slots[i] );
			mCrystals[i].TakeIn();
		}
		
		lPrefab = null;

		mEnemies = new List<EnemyController>();
		mParticleSystem = GetComponentInChildren<ParticleSystem>();

		mParticleSystem.startSize = 3.0f;
		mStoleCrystalCount		= 0;


		OptimizePosition();
	}


	/// <summary>
	/// 位置最適化
	/// </summary>
	public void OptimizePosition()
	{
		// Casts straight down from 100 units above the holder onto the ground layer and rests the
		// holder 0.1 units above the hit; with no hit the position stays as it is.
		Vector3 lRayHeight		= Vector3.up * 100.0f;
		Vector3 lPosition		= transform.position + lRayHeight;

		RaycastHit lRaycastHit = new RaycastHit();

		if(Physics.Raycast(lPosition, Vector3.down, out lRaycastHit, Mathf.Infinity, Game.GetLayerMask( Game.Layer.GROUND )))
		{
			transform.position = lRaycastHit.point + Vector3.up * 0.1f;
		}
	}
}

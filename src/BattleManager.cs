using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The battle manager class.
/// </summary>
public class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Stores the battle menu.
	/// </summary>
	private Menu_Battle mBattleMenu;

	/// <summary>
	/// Stores the stage controller.
	/// </summary>
	private StageController mStageController;

	/// <summary>
	/// Stores the animal transporter.
	/// </summary>
	private AnimalTransporter mAnimalTransporter;

	/// <summary>
	/// Stores the map manager.
	/// </summary>
	private MapManager mMapManager;

	/// <summary>
	/// Stores a value indicating whether on battle.
	/// </summary>
	private bool mIsBattle;

	/// <summary>
	/// Stores a value indicating whether to pause.
	/// </summary>
	private bool mIsPause;

	/// <summary>
	/// Stores a cost.
	/// </summary>
	private int mCost;

	/// <summary>
	/// Stores a energy.
	/// </summary>
	private int mEnergy;

	/// <summary>
	/// Stores a count of stolen energy.
	/// </summary>
	private int mStoleEnergy;

	/// <summary>
	/// Stores a count of enemy.
	/// </summary>
	private int mEnemyCount;

	/// <summary>
	/// Stores a result of battle.
	/// </summary>
	private BattleResult mBattleResult;

	/// <summary>
	/// Stores the ui battle start.
	/// </summary>
	private Transform mUIBattleStart;

	/// <summary>
	/// Stores the camera controller.
	/// </summary>
	private CameraController mCameraController;

	/// <summary>
	/// Stores the flash material.
	/// </summary>
	private Dictionary<int, Material> mFlashMaterialMap;

	/// <summary>
	/// The shared battle manager.
	/// </summary>
	private static BattleManager sInstance = null;

	/// <summary>
	/// Frees battle manager.
	/// </summary>
	public static void Terminate()
	{
		// Destroys the shared object and clears the slot; calling this when no instance exists
		// throws, since the instance is read without a null check.
		Object.Destroy(BattleManager.sInstance.gameObject);
		BattleManager.sInstance = null;
	}

	/// <summary>
	/// Gets the battle manager instance.
	/// </summary>
	/// <returns>The battle manager object.</returns>
	public static BattleManager GetInstance()
	{
		return BattleManager.sInstance;
	}

	/// <summary>
	/// Gets the battle menu instance.
	/// </summary>
	/// <returns>The battle menu object.</returns>
	public static Menu_Battle GetBattleMenu()
	{
		// The static getters return null, false or 0 when no battle manager exists, so callers
		// outside a battle scene can query them freely.
		return BattleManager.sInstance != null ? BattleManager.sInstance.mBattleMenu : null;
	}

	/// <summary>
	/// Gets the map manager instance.
	/// </summary>
	/// <returns>The map manager object.</returns>
	public static MapManager GetMapManager()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mMapManager : null;
	}

	/// <summary>
	/// Gets the stage controller instance.
	/// </summary>
	/// <returns>The stage controller object.</returns>
	public static StageController GetStageController()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mStageController : null;
	}

	/// <summary>
	/// Get the cost.
	/// </summary>
	/// <returns>The current cost.</returns>
	public static float GetCost()
	{
		// Cost is stored as an int but returned as float; a missing instance reads as zero cost.
		return BattleManager.sInstance != null ? BattleManager.sInstance.mCost : 0;
	}

	/// <summary>
	/// Returns a value that indicates whether battle is in progress.
	/// </summary>
	/// <returns>A value that indicates whether battle is in progress.</returns>
	public static bool IsBattle()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mIsBattle : false;
	}

	/// <summary>
	/// Returns a value that indicates whether is in the pause.
	/// </summary>
	/// <returns>A value that indicates whether is in the pause.</returns>
	public static bool IsPause()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mIsPause : false;
	}

	/// <summary>
	/// Get the battle result.
	/// </summary>
	/// <returns>The battle result object.</returns>
	public static BattleResult GetBattleResult()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mBattleResult : null;
	}

	/// <summary>
	/// Add the specified value of enemy count.
	/// </summary>
	/// <param name="iValue">The value.</param>
	public static void AddEnemyCount(int iValue)
	{
		if (!BattleManager.IsBattle())
		{
			return;
		}

		if (BattleManager.sInstance != null)
		{
			// Clamped at zero, so an extra decrement after the count already hit zero is absorbed
			// and cannot go negative.
			BattleManager.sInstance.mEnemyCount = Mathf.Max(BattleManager.sInstance.mEnemyCount + iValue, 0);
		}
	}

	/// <summary>
	/// Get the enemy count.
	/// </summary>
	/// <returns>The current count of enemy.</returns>
	public static int GetEnemyCount()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mEnemyCount : 0;
	}

	/// <summary>
	/// Add the specified value of cost.
	/// </summary>
	/// <param name="iValue">The value.</param>
	public static void AddCost(int iValue)
	{
		if (!BattleManager.IsBattle())
		{
			return;
		}

		if (BattleManager.sInstance != null)
		{
			int aPreviousCost = BattleManager.sInstance.mCost;

			// Cost never drops below zero; spending 5 with 3 left gives 0, not -2.
			BattleManager.sInstance.mCost = Mathf.Max(BattleManager.sInstance.mCost + iValue, 0);
			BattleManager.GetBattleMenu().UpdateStatus();

			// The pickup sound plays only on a real gain, so a clamped or negative change stays
			// silent.
			if (aPreviousCost < BattleManager.sInstance.mCost)
			{
				SoundManager.Play(SE.COST_GET);
			}
		}
	}

	/// <summary>
	/// Get the energy.
	/// </summary>
	/// <returns>The current energy.</returns>
	public static int GetEnergy()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mEnergy : 0;
	}

	/// <summary>
	/// Set the energy.
	/// </summary>
	/// <param name="iValue">The value of energy.</param>
	public static void SetEnergy(int iValue)
	{
		// Unlike the Add methods, this writes even outside battle and needs a live instance and
		// battle menu.
		BattleManager.sInstance.mEnergy = iValue;
		BattleManager.GetBattleMenu().UpdateStatus();
	}

	/// <summary>
	/// Add the specified value of energy.
	/// </summary>
	/// <param name="iValue">The value of energy.</param>
	public static void AddEnergy(int iValue)
	{
		if (!BattleManager.IsBattle())
		{
			return;
		}

		// Clamped at zero, then reaching zero ends the battle as a loss right away rather than
		// waiting for the next status check.
		BattleManager.sInstance.mEnergy = Mathf.Max(BattleManager.sInstance.mEnergy + iValue, 0);
		BattleManager.GetBattleMenu().UpdateStatus();

		// Check lose
		if (BattleManager.sInstance.mEnergy <= 0)
		{
			BattleManager.Lose();
		}
	}

	/// <summary>
	/// Get the stole energy.
	/// </summary>
	/// <returns>The count that is stole.</returns>
	public static int GetStoleEnergy()
	{
		return BattleManager.sInstance != null ? BattleManager.sInstance.mStoleEnergy : 0;
	}

	/// <summary>
	/// Set the stole energy.
	/// </summary>
	/// <param name="iValue">The value of energy.</param>
	public static void SetStoleEnergy(int iValue)
	{
		BattleManager.sInstance.mStoleEnergy = iValue;
	}

	/// <summary>
	/// Add the specified value of stole energy.
	/// </summary>
	/// <param name="iValue">The value of energy.</param>
	public static void AddStoleEnergy(int iValue)
	{
		if (!BattleManager.IsBattle())
		{
			return;
		}

		// Stolen count is clamped at zero, so a take-in without a matching take-out leaves it at
		// 0.
		BattleManager.sInstance.mStoleEnergy = Mathf.Max(BattleManager.sInstance.mStoleEnergy + iValue, 0);
	}

	/// <summary>
	/// Checks the status.
	/// </summary>
	public void CheckStatus()
	{
		// チュートリアルが終了していなければ進行しない
		if (!TutorialManager.IsFinish())
		{
			// During the tutorial neither victory nor defeat is decided.
			return;
		}

		// Check victory
		if (this.mStageController.IsFinish() && this.mEnemyCount <= 0)
		{
			// Victory needs both the stage to report finished and no enemies left; the enemy count
			// alone is not enough.
			BattleManager.Victory();
		}

		// Check lose
		else if (BattleManager.GetEnergy() == 0)
		{
			BattleManager.Lose();
		}
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public static void Pause()
	{
		if (BattleManager.IsPause())
		{
			return;
		}

		// Listeners are told before time stops, so they receive the message while the scene still
		// runs.
		SceneManager.Broadcast("SetPause", true);

		BattleManager.sInstance.mIsPause = true;
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Resume this instance.
	/// </summary>
	public static void Resume()
	{
		SceneManager.Broadcast("SetPause", false);

		BattleManager.sInstance.mIsPause = false;
		// Normal battle speed is 1.2, not 1; resuming restores that faster pace.
		Time.timeScale = Game.BATTLE_TIME_SCALE;
	}

	/// <summary>
	/// Restart this instance.
	/// </summary>
	public static void Restart()
	{
		// Time must be running again before the scene request, otherwise a scene change from pause
		// would start with time at zero.
		BattleManager.Resume();
		SceneManager.RequestScene(Game.Scene.BATTLE, true);
	}

	/// <summary>
	/// Exit this instance.
	/// </summary>
	public static void Exit()
	{
		BattleManager.Resume();
		SceneManager.RequestScene(Game.Scene.STAGE_SELECT, false);
	}

	/// <summary>
	/// Victory this instance.
	/// </summary>
	public static void Victory()
	{
		// Guards against a second result: once the battle flag is cleared, later Victory or Lose
		// calls do nothing.
		if (!BattleManager.sInstance.mIsBattle)
		{
			return;
		}

		BattleManager.sInstance.mIsBattle = false;
		BattleManager.sInstance.mBattleResult = new BattleResult(true);
		// Only a victory is saved; Lose builds its result without saving it.
		BattleManager.sInstance.mBattleResult.Save();

		BattleManager.Resume();

		ELEZ_Menu aOperationMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_BattleOperation", false);
		if (aOperationMenu != null)
		{
			aOperationMenu.Terminate();
		}

		// The coroutine runs on the manager, so destroying the manager stops the result sequence.
		BattleManager.sInstance.StartCoroutine(BootResult(true));
	}

	/// <summary>
	/// Lose this instance.
	/// </summary>
	public static void Lose()
	{
		if (!BattleManager.sInstance.mIsBattle)
		{
			return;
		}

		BattleManager.Resume();

		ELEZ_Menu aOperationMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_BattleOperation", false);
		if (aOperationMenu != null)
		{
			aOperationMenu.Terminate();
		}

		BattleManager.sInstance.mIsBattle = false;
		BattleManager.sInstance.mBattleResult = new BattleResult(false);

		BattleManager.sInstance.StartCoroutine(BootResult(false));
	}

	/// <summary>
	/// Gets the flash material.
	/// </summary>
	/// <returns>The flash material.</returns>
	/// <param name="iMaterialID">The material ID.</param>
	public static Material GetFlashMaterial(int iMaterialID)
	{
		// Throws for an ID that Begin did not register.
		return BattleManager.sInstance.mFlashMaterialMap[iMaterialID];
	}

	/// <summary>
	/// Boots the result.
	/// </summary>
	/// <returns>The result.</returns>
	/// <param name="iIsVictory">If set to <c>true</c> i is victory.</param>
	private static IEnumerator BootResult(bool iIsVictory)
	{
		SoundManager.Stop(1f);
		// Waits for the one-second music fade before starting the result tune.
		yield return new WaitForSeconds(1f);
		SoundManager.Play(iIsVictory ? BGM.RESULT_WIN : BGM.RESULT_LOSE);

		UI_Manager.BootChildMenu(BattleManager.sInstance.mBattleMenu, "Menu_Result");
	}

	/// <summary>
	/// Performs the prepare.
	/// </summary>
	public YieldInstruction Prepare()
	{
		return this.StartCoroutine(this.PrepareProcess());
	}

	/// <summary>
	/// Performs the finish.
	/// </summary>
	public YieldInstruction Finish()
	{
		return this.StartCoroutine(this.TerminateProcess());
	}

	/// <summary>
	/// Prepares to play.
	/// </summary>
	public void Begin()
	{
		// Setup parameters
		BattleManager.Resume();
        // Cleared so a previous result cannot be read before this battle ends.
        this.mBattleResult = null;

		// Setup stage
		GameObject aStageControllerGameObject = new GameObject("StageController");
		aStageControllerGameObject.transform.parent = SceneManager.GetSceneRoot();
		this.mStageController = aStageControllerGameObject.AddComponent<StageController>();

		Stage aStage = Stages.GetCurrentStage();
		this.mStageController.SetUp(aStage);

		// Setup status
		this.mCost = aStage.InitialCost;
		// The setter is used for energy so the menu is refreshed, but the battle flag is still
		// false here, which would make AddEnergy ignore it.
		BattleManager.SetEnergy(aStage.EnergyCount);
		BattleManager.GetBattleMenu().UpdateStatus();
		BattleManager.SetStoleEnergy(0);

		// Setup flash materials
		this.mFlashMaterialMap = new Dictionary<int, Material>();
		foreach (Enemy aEnemy in Enemies.GetEnemyList())
		{
			int aMaterialID = aEnemy.GetLevelID(1);
			// Each enemy gets its own copy of the level-1 shared material so the flashing colour
			// does not change the shared asset.
			this.mFlashMaterialMap.Add(aMaterialID, new Material(aEnemy.GetSharedMaterial(1)));
			this.mFlashMaterialMap[aMaterialID].name = "FlashMaterial_" + aEnemy.ID;

			if (aEnemy.ID == 8)
			{
				// Enemy 8 also registers its level-2 material; Add throws if two enemies share a
				// level ID.
				aMaterialID = aEnemy.GetLevelID(2); // For BG
				this.mFlashMaterialMap.Add(aMaterialID, new Material(aEnemy.GetSharedMaterial(2)));
				this.mFlashMaterialMap[aMaterialID].name = "FlashMaterial_" + aMaterialID;
			}
		}

		// Setup UI
		this.mUIBattleStart = UI_Manager.CreateUI<Transform>("UI_BatltleStart", true);
		this.mUIBattleStart.position = Vector3.back * 50f;
		// The start banner removes itself after three seconds.
		Object.Destroy(this.mUIBattleStart.gameObject, 3f);

		this.StartCoroutine("Coroutine_PlaySE_BattleStart");

		this.mCameraController.GetComponent<Tween_BattleStart>().Execute();

		// Start
		this.mIsBattle = true;
		// The battle flag is set last so Update and the Add methods ignore everything done during
		// setup.
		Time.timeScale = Game.BATTLE_TIME_SCALE;
	}

	/// <summary>
	/// battle startの再生
	/// </summary>
	/// <returns></returns>
	IEnumerator Coroutine_PlaySE_BattleStart()
	{
		yield return new WaitForSeconds( 0.7f );
		SoundManager.Play( SE.BATTLE_START );
	}

	/// <summary>
	/// Updates the materials.
	/// </summary>
	private void Update_Materials()
	{
	    // PingPong over 0.01 s gives a factor that swings 0 to 1 and back every 0.02 s, so the
	    // flash runs at about 50 Hz.
	    float aLerpFactor = Mathf.PingPong(Time.time, 0.01f) / 0.01f;
	    Color aColor = Color.Lerp(Color.gray, Color.white, aLerpFactor);

		foreach (Material aMaterial in this.mFlashMaterialMap.Values)
		{
			aMaterial.SetColor("_Color", aColor);
		}
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	private void Awake()
	{
		// The latest instance becomes the shared one; an older one is not destroyed here.
		BattleManager.sInstance = this;
		this.mBattleMenu = null;
		this.mMapManager = null;

		this.mIsBattle = false;
		this.mIsPause = false;
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	private void Update()
	{
		if (SceneManager.IsChangeScene())
		{
			return;
		}

		if (BattleManager.IsPause())
		{
			return;
		}

		// Check status.
		if (!BattleManager.IsBattle())
		{
			return;
		}

		// Status is checked before the flash update, so a result triggered here clears the battle
		// flag before the next frame.
		this.CheckStatus();

		this.Update_Materials();
	}

	#region Prepare
	/// <summary>
	/// Performs the prepare coroutine.
	/// </summary>
	private IEnumerator PrepareProcess()
	{
		#region Get Camera Object.
		Stage aStage = Stages.GetCurrentStage();

		GameObject aCameraControllerObject = GameObject.FindWithTag("CameraController");
		this.mCameraController = aCameraControllerObject.GetComponent<CameraController>();
		// Single-frame yields spread the setup over frames to keep each frame light.
		yield return null;
		this.mCameraController.Unbind();
		yield return null;
		this.mCameraController.transform.rotation = Quaternion.identity;
		// The camera is tilted 60 degrees down about X before the route settings position it.
		this.mCameraController.SetAngle(Vector3.right * 60f);
		this.mCameraController.Setting(CameraSettings.GetSetting(aStage.RouteID));
		this.mCameraController.GetComponent<ZoomCamera>().UseGroundOffset = true;
		yield return null;
		#endregion

		this.mCameraController.GetComponent<Tween_BattleStart>().Setup();
		yield return null;

		// Setup animal transporter
		Transform aResource_AnimalTransporter = this.PrepareResource("Objects/AnimalTransporter");
		yield return null;
		this.mAnimalTransporter = this.PrepareInstance<AnimalTransporter>(aResource_AnimalTransporter);
		aResource_AnimalTransporter = null;

		// Setup map
		Transform aResource_MapManager = this.PrepareResource("Objects/MapManager");
		yield return null;
		this.mMapManager = this.PrepareInstance<MapManager>(aResource_MapManager);
		aResource_MapManager = null;

		// Load map
		int aRouteID = aStage.RouteID;
		// Until the tutorial is finished, map 999 is always loaded instead of the stage route.
		if (!TutorialManager.IsFinish()) { aRouteID = 999; }   // 999はチュートリアル用マップ
		yield return this.mMapManager.Load(aRouteID);

		// Setup UI
		this.mBattleMenu = UI_Manager.GetMenu<Menu_Battle>("Menu_Battle", true);
		yield return null;
		UI_Manager.BootMenu(this.gameObject, "Menu_Battle");
		yield return null;

		// 戦闘開始演出で重くなってシーン切り替えの演出が止まるのを防ぐため、1秒程度余裕をもたせる（その間にUnloadUnusedAssetsを配置する）
		yield return null;
		yield return new WaitForSeconds(0.1f);

		yield return null;
		yield return new WaitForSeconds(0.1f);

		// サウンド終了待ち
		if (SceneManager.GetPreviousScene() == Game.Scene.UNIT_SELECT)
		{
			// After unit select, the battle waits until the previous music has stopped.
			while (SoundManager.IsPlayingBGM())
			{
				yield return null;
			}
		}

		// ロード直後に処理を重くしてSEなどが止まるのを防ぐ
		yield return Resources.UnloadUnusedAssets();
		// Unused assets are unloaded and a collection is run here, before play, so the cost does
		// not land during the battle.
		System.GC.Collect();
		yield return null;
		yield return new WaitForSeconds(1.0f);
		yield return null;
	}

	/// <summary>
	/// Performs the terminate coroutine.
	/// </summary>
	private IEnumerator TerminateProcess()
	{
		// The battle menu needs to exist here, otherwise this throws.
		this.mBattleMenu.Terminate();
		this.mBattleMenu = null;
		yield return null;
		
		// Time scale is put back to 1 so menus and the next scene are not run at battle speed.
		Time.timeScale = 1f;

		// Force close operation menu.
		ELEZ_Menu aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_BattleOperation", false);
		
		// Only a booted operation menu is terminated; the loop below waits for it to deactivate.
		if (aMenu != null && aMenu.IsBoot())
		{
			aMenu.Terminate();
		}

		yield return null;

		// Wait for terminated.
		while (aMenu != null && aMenu.gameObject.active)
		{
			yield return null;
		}
		
		aMenu = null;

		aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_Result", false);

		if (aMenu != null)
		{
			// The result menu is not terminated here; the loop below only waits until it has gone
			// inactive.
			aMenu.IsBoot();
		}

		yield return null;

		// Wait for terminated.
		while (aMenu != null && aMenu.gameObject.active)
		{
			yield return null;
		}

		aMenu = null;

		// Release map
		yield return this.mMapManager.Release();
		yield return null;

		// CameraControllerの設定するのが遅くて初期処理が重くなるのが遅れるので明示的に削除する
		GameObject aCameraControllerObject = GameObject.FindWithTag("CameraController");
		CameraController aCameraController = aCameraControllerObject.GetComponent<CameraController>();
		// Zoom and ground offset are reset so the next scene starts from a neutral camera.
		aCameraController.GetComponent<ZoomCamera>().SetZoom(0f);
		aCameraController.GetComponent<ZoomCamera>().UseGroundOffset = false;
		yield return null;

		// UI_BattleStart
		this.TerminateInstance<Transform>(ref this.mUIBattleStart);
		yield return null;

		// Free animal transporter
		this.TerminateInstance<AnimalTransporter>(ref this.mAnimalTransporter);
		yield return null;

		// Free stage controller
		this.TerminateInstance<StageController>(ref this.mStageController);
		yield return null;

		// Free map manager
		this.TerminateInstance<MapManager>(ref this.mMapManager);
		yield return null;

		// Animator
		EZAnimator.StopAnimationPump();

		// Destroy ui
		UI_Manager.DestroyMenus();
		yield return null;

		yield return null;
	}

	/// <summary>
	/// Prepares the resource.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="iResourcePath">Resource path.</param>
	private Transform PrepareResource(string iResourcePath)
	{
		return (Transform)Resources.Load(iResourcePath, typeof(Transform));
	}

	/// <summary>
	/// Prepares the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="iResource">Resource.</param>
	/// <typeparam name="T_TYPE">The 1st type parameter.</typeparam>
	private T_TYPE PrepareInstance<T_TYPE>(Transform iResource) where T_TYPE : Component
	{
		// Create object
		Transform aTransform = SceneManager.Instantiate<Transform>(iResource, iResource.localPosition, iResource.localRotation);
		iResource = null;

		return aTransform.GetComponent<T_TYPE>();
	}

	/// <summary>
	/// Terminates the instance.
	/// </summary>
	/// <param name="iInstance">Instance.</param>
	/// <typeparam name="T_TYPE">The 1st type parameter.</typeparam>
	private void TerminateInstance<T_TYPE>(ref T_TYPE iInstance) where T_TYPE : Component
	{
		if (iInstance == null)
		{
			return;
		}

		// The whole game object is destroyed, not just the component, and the caller's field is
		// nulled through the ref.
		Object.Destroy(iInstance.gameObject);
		iInstance = null;
	}
	#endregion
}

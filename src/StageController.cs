/*
 * Drives enemy spawning for a battle stage. After SetUp is given a Stage, StageController checks
 * elapsed battle time each frame and starts a WaveController for every placement whose start time
 * has arrived, in array order. Each WaveController walks its wave's enemy list and spawns one
 * enemy per due call, with a delay between enemies. It registers each enemy with BattleManager and
 * hands it back so the stage keeps a list of spawned enemies. Finished wave controllers are
 * dropped, and once every placement has started and none remain, the component disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveController {

	//----------------------------------------
	// ローカルフィールド
	//----------------------------------------
	private Wave	mWave;
	private float	mEnemyRate;
	private int		mPlaceIndex;
	private float	mSeconds;
	private float	mGenerateInterval;

	public WaveController(Wave iWave, float iEnemyRate) {
		this.mWave = iWave;
		this.mEnemyRate = iEnemyRate;
		this.mPlaceIndex = 0;
		this.mSeconds = 0.0f;
		this.mGenerateInterval = 0.0f;
	}

	public bool IsDone() {
		return (this.mPlaceIndex >= this.mWave.PlacementEnemys.Length);
	}

	public EnemyController Generate(float iDeltaTime) {
		if (SceneManager.IsChangeScene() == true)			return null;			// シーン遷移中
		if (BattleManager.IsPause() == true)				return null;			// ポーズ？
		if (BattleManager.IsBattle() == false)				return null;			// バトル開始してない
		if (IsDone() == true)								return null;			// Waveが終了
		// The first enemy spawns on the first allowed call, since both values start at zero. After
		// that, time only accumulates here: with a 1.0 interval and 0.4-second frames, the check
		// passes on the fourth call (0, 0.4, 0.8, 1.2).
		if (this.mSeconds < this.mGenerateInterval) {
			this.mSeconds += iDeltaTime;
			return null;
		}

		// 生成データを取得
		var aPlacement = this.mWave.PlacementEnemys[this.mPlaceIndex];
		// The index advances before the prefab checks, so a placement skipped below is consumed
		// rather than retried.
		this.mPlaceIndex++;

		//通常の敵の生成
		var aPath = string.Format("Enemies/Enemy_{0:000}", aPlacement.EnemyID);
		
		var aPrefab = Resources.Load(aPath, typeof(Transform)) as Transform;

		// Flying enemies need an object tagged Start_Air. Without one, the enemy is skipped with a
		// warning and the timers are left as they are, so the next placement can spawn on the next
		// call.
		if(aPrefab.GetComponent<EnemyController>().IsFlyer == true && GameObject.FindWithTag("Start_Air") == null){
			Debug.LogWarning("RouteNode Not Found");
			return null;
		}

		var aEnemyTransform = SceneManager.Instantiate<Transform>(aPrefab, Vector3.up * 50, Quaternion.identity);
		aPrefab = null;

		var aEnemyController = aEnemyTransform.GetComponent<EnemyController>();


		// ステータスを取得(データ操作用に複製)
		var aEnemy = Enemies.GetEnemy(aPlacement.EnemyID);
		
		aEnemyController.SetUp(aEnemy, this.mEnemyRate);
		aEnemyController.Place();

		// 残り敵数増加
		BattleManager.AddEnemyCount(1);

		// パラメータ変更
		this.mSeconds = 0.0f;
		// The interval stored here is the wait before this wave's next enemy, taken from the
		// placement just spawned.
		this.mGenerateInterval = aPlacement.GenerateInterval;
		return aEnemyController;
	}
}


public class StageController : MonoBehaviour {

	//----------------------------------------
	// ローカルフィールド
	//----------------------------------------
	private Stage mStage;				// ステージ情報
	
	private bool mIsStopWave;			// waveを停止するか
	private int mWaveMax;				// waveの最大値
	/// <summary>
	/// These offsets are added only to the reported wave count and maximum. SetUp sets them to
	/// zero, and IsFinish uses the unadjusted values.
	/// </summary>
	private int mWaveMaxAdd;			// waveのバグ回避
	private float mSeconds;				// 経過時間
	private int mWaveCount;				// waveの現在値
	private int mWaveCountAdd;			// waveのバグ回避
	
	private List<WaveController> mWaveControllers;	// Waveコントローラー
	private List<EnemyController> mEnemies;			// Enemyリスト

	public bool IsFinish() {
		// The stage counts as finished when every placement has started and all wave controllers
		// have spawned their last enemy. Enemies still alive are not considered.
		return (this.mWaveCount == this.mWaveMax) && (this.mWaveControllers.Count == 0);
	}

	public Stage GetStage() {
		return this.mStage;
	}

	public float GetSeconds() {
		return this.mSeconds;
	}

	public int GetWaveCount() {
		return this.mWaveCount + this.mWaveCountAdd;
	}

	public int GetWaveMax() {
		return this.mWaveMax + this.mWaveMaxAdd;
	}

	public List<EnemyController> GetEnemies() {
		return this.mEnemies;
	}

	//--------------------------------------------------------------------------
	//	description waveを停止するか指定します
	//--------------------------------------------------------------------------
	public void StopWave(bool iIsStop) {
		mIsStopWave = iIsStop;
	}

	// 次wave開始
	public int Push() {
		if (IsFinish() == true)								return 0;				// すべて終了
		if (this.mWaveCount >= this.mStage.Placements.Length)	return 0;				// すべて終了
		
		// 生成データを取得
		var aPlacement = this.mStage.Placements[this.mWaveCount];
		// Sets the elapsed time to the next wave's start time, so the next Update starts that
		// wave. Returns the placement's PushBonus, or 0 when all waves have started.
		this.mSeconds += (aPlacement.Seconds - this.mSeconds);
		
		return aPlacement.PushBonus;
	}

	//--------------------------------------------------------------------------
	//	description ステージの開始
	//--------------------------------------------------------------------------
	public void SetUp(Stage iStage) {
		this.mWaveControllers = new List<WaveController>();			//waveコントローラの生成
		this.mEnemies = new List<EnemyController>();				//Enemyリスト生成
		this.mStage = iStage;
		this.mIsStopWave = false;
		this.mWaveMax = this.mStage.Placements.Length;
		this.mWaveMaxAdd = 0;
		this.mSeconds = 0.0f;
		this.mWaveCount = 0;
		this.mWaveCountAdd = 0;
		// SetUp must run before Update or IsFinish, because it creates the lists. Enabling the
		// component here restarts Update after an earlier finish disabled it.
		enabled = true;													//Update開始
	}

	private void Update() {
		if (SceneManager.IsChangeScene())		return;		// シーン遷移中
		if (mIsStopWave)						return;		// waveストップ
		if (GameDebug.IsStopWave())				return;		// デバッグwaveストップ
		if (!BattleManager.IsBattle())			return;		// バトルシーン外
		if (BattleManager.IsPause())			return;		// ポーズ？
		
		// 生成処理 ------------------------------------------
		if (this.mStage != null) {
			// Several placements can start in one frame. The loop stops at the first placement not
			// yet due, so placements start strictly in array order.
			while (this.mWaveCount < this.mWaveMax) {
				var aPlacement = this.mStage.Placements[this.mWaveCount];
				if (aPlacement.Seconds > this.mSeconds) {
					break;
				}
				// コントローラーを生成
				var aWave = Waves.GetWave(aPlacement.WaveID);
				this.mWaveControllers.Add(new WaveController(aWave, aPlacement.EnemyRate));
				
				// 処理が生成したら進ませる
				this.mWaveCount++;
				BattleManager.GetBattleMenu().UpdateStatus();
			}
		}
		
		// 敵の生成
		foreach (var aWaveController in this.mWaveControllers) {
			var aEnemyController = aWaveController.Generate(Time.deltaTime);
			if (aEnemyController != null) {
				this.mEnemies.Add(aEnemyController);
			}
		}
		
		// 生成済みのコントローラーを削除
		this.mWaveControllers.RemoveAll(aWaveController => aWaveController.IsDone());
		
		// waveのコントローラーが0になったらreturn。
		this.mSeconds += Time.deltaTime;
		if (IsFinish() == true) {
			enabled = false;
			return;
		}
	}
}

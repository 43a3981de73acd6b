/*
 * Debug panel that toggles GameDebug flags and the background, steps the enemy ID, unit ID, stage,
 * gem count and battle cost, spawns enemies, forces a win or a loss and resets the saved data.
 * Each handler changes one value, calls UpdateStatus to redraw every readout, and returns before
 * the base handler. Grouped buttons are told apart by the group name together with the name of the
 * button that pressed the group.
 */
using UnityEngine; 

public class Menu_Debug : ELEZ_Menu 
{
	public Renderer		Background;

	public SpriteText	DebugMenuBG;
	public SpriteText	DebugRender;

	public SpriteText	EnemyID;
	public SpriteText	UnitID;

	public SpriteText	StopWave;

	public SpriteText   StageNum;		// ステージ
	public SpriteText   GemCount;		// ジェムの数
	public SpriteText	CostCount;		// コストの数

	public SpriteText   UnlockAll;		// 全アンロック
	public SpriteText   NoDamage;		// ノーダメージ
	public SpriteText	Quality;

	public SpriteText	BattleDebug;	// 初期戦闘フラグ
	public SpriteText	InfinityFlight;

	public SpriteText	ArrowThrough;	// 矢すり抜け

	public SpriteText	Gold;			// 金の数
	public SpriteText	GoldAdd;		// 金取得フラグ
	public SpriteText	Weapon;			// 所持武器
	
	public GameObject	ForceBattle;

	//---------------------------------------------------------------------------
	public Menu_Debug()
	{
	}

	//---------------------------------------------------------------------------
	private static int sEnemyID = 1;
	/// <summary>
	/// Both IDs are 1-based. Because they are static, they keep their values between openings of
	/// the menu.
	/// </summary>
	private static int sUnitID = 1;

	//---------------------------------------------------------------------------
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		UpdateStatus();
	}


	//===========================================================================
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// Each toggle reads the current state and writes its inverse, so every press flips it.
		if( iButton.name == "DebugMenuBG" ){
			Background.enabled = !Background.enabled;
			UpdateStatus();
			return;
		}

		if( iButton.name == "DebugRender" ){
			GameDebug.SetDebugRender( !GameDebug.IsDebugRender() );
			UpdateStatus();
			return;
		}

		if( iButton.name == "UnlockAll" ){
			GameDebug.SetUnlockAll( !GameDebug.IsUnlockAll() );
			UpdateStatus();
			return;
		}

		if( iButton.name == "NoDamage" ){
			GameDebug.SetNoDamage( !GameDebug.IsNoDamage() );
			UpdateStatus();
			return;
		}

		ELEZ_ButtonGroup aGroup = iButton as ELEZ_ButtonGroup;
		if( aGroup != null ){
			if( aGroup.name == "Enemy" ){
				ELEZ_ButtonAction aCaller = aGroup.GetCaller();
				if( aCaller.name == "Add" ){
					// Pre-increment, then clamp: with 20 enemies, Add at ID 20 gives 21, which Min
					// pulls back to 20.
					sEnemyID = Mathf.Min( ++sEnemyID, Enemies.GetEnemies().Count );
					UpdateStatus();
				}else if( aCaller.name == "Sub" ){
					// Sub never takes the ID below 1.
					sEnemyID = Mathf.Max( --sEnemyID, 1 );
					UpdateStatus();
				}else if( aCaller.name == "Generate" ){
					// 敵生成
					string aDir = string.Format( "Enemies/Enemy_{0:000}", sEnemyID );
					// The prefab path pads the ID to three digits, so ID 5 loads
					// Enemies/Enemy_005.
					Transform aPrefab = Resources.Load( aDir, typeof( Transform ) ) as Transform;

					// The enemy is spawned 10 units above the origin, then set up with the Enemies
					// entry of the same ID at factor 1.0 and placed.
					Transform aNewEnemy = SceneManager.Instantiate<Transform>( aPrefab, Vector3.up * 10.0f, Quaternion.identity );
					aPrefab = null;
					EnemyController aController = aNewEnemy.GetComponent<EnemyController>();

					Enemy aEnemy = Enemies.GetEnemy( sEnemyID );
					aController.SetUp( aEnemy, 1.0f );
					aController.Place();

					// The battle's enemy count rises by one for each enemy spawned here.
					BattleManager.AddEnemyCount( 1 );
				}
				return;
			}

			// ユニット
			if( aGroup.name == "PlayerUnit" ){
				ELEZ_ButtonAction aCaller = aGroup.GetCaller();
				if( aCaller.name == "Add" ){
					sUnitID = Mathf.Min( ++sUnitID, Animals.GetAnimals().Length );
					UpdateStatus();
				}else if( aCaller.name == "Sub" ){
					sUnitID = Mathf.Max( --sUnitID, 1 );
					UpdateStatus();
				}
				return;
			}

			// ステージ
			if( aGroup.name == "Stage" ){
				ELEZ_ButtonAction aCaller = aGroup.GetCaller();
				if( aCaller.name == "Add" ){
					// Stage and gem Add and Sub step by one in either direction, and these
					// handlers do no clamping of their own.
					Stages.AddLatestID( 1 );
					UpdateStatus();
				}else if( aCaller.name == "Sub" ){
					Stages.AddLatestID( -1 );
					UpdateStatus();
				}
				return;
			}

			// 宝石
			if( aGroup.name == "Gem" ){
				ELEZ_ButtonAction aCaller = aGroup.GetCaller();
				if( aCaller.name == "Add" ){
					Gem.AddCount( 1 );
					UpdateStatus();
				}else if( aCaller.name == "Sub" ){
					Gem.AddCount( -1 );
					UpdateStatus();
				}
				return;
			}

			// コスト
			if( aGroup.name == "Cost" ){
				ELEZ_ButtonAction aCaller = aGroup.GetCaller();
				if( aCaller.name == "Add" ){
					// The cost steps are uneven: Add gives 30 and Sub takes away 5.
					BattleManager.AddCost( 30 );
					UpdateStatus();
				}else if( aCaller.name == "Sub" ){
					BattleManager.AddCost( -5 );
					UpdateStatus();
				}
				return;
			}
		}

		if( iButton.name == "StopWave" ){
			GameDebug.SetStopWave( !GameDebug.IsStopWave() );
			UpdateStatus();
			return;
		}

		if( iButton.name == "Win" ){
			BattleManager.Victory();
			// Win and Lose settle the battle and then close the panel.
			Terminate();
			return;
		}

		if( iButton.name == "Lose" ){
			BattleManager.Lose();
			Terminate();
			return;
		}

		if( iButton.name == "ResetGame" ){
			// In order, this resets the saved data, requests the title scene, closes the panel and
			// asks the application to quit.
			GameData.Reset();
			SceneManager.RequestScene( Game.Scene.TITLE, true );
			Terminate();
			Application.Quit();
			return;
		}

		base.OnButtonPressed( iButton );
	}


	//===========================================================================
	private void UpdateStatus()
	{
		// Readouts show flags as True or False and numbers as plain integers.
		DebugMenuBG.Text			= Background.enabled.ToString();
		DebugRender.Text			= GameDebug.IsDebugRender().ToString();
		EnemyID.Text				= sEnemyID.ToString();
		UnitID.Text					= sUnitID.ToString();
		StopWave.Text				= GameDebug.IsStopWave().ToString();

		StageNum.Text				= Stages.GetLatestID().ToString();
		GemCount.Text				= Gem.GetCount().ToString();

		UnlockAll.Text				= GameDebug.IsUnlockAll().ToString();
		CostCount.Text				= BattleManager.GetCost().ToString();
		NoDamage.Text				= GameDebug.IsNoDamage().ToString();

		// 状態により色を変更する
		DebugMenuBG.SetColor( Background.enabled ? Color.white : Color.gray );
		DebugRender.SetColor( GameDebug.IsDebugRender() ? Color.white : Color.gray );
		StopWave.SetColor( GameDebug.IsStopWave() ? Color.white : Color.gray );
	}
}

/*
 * Runs scene changes as a sequence of fades, loading UI and state-machine interrupts, and keeps
 * one root Transform per Game.Scene that parents that scene's objects. RequestScene starts a fade
 * out whose completion message calls OnSceneFadeOut. StartLoadingProcess then darkens the screen
 * and sends INTERRUPT_LOADING_START, after which the current Scene tears itself down and calls
 * SceneTerminate to switch state. The new state's SceneStart call starts FinishLoadingProcess,
 * which may show full-screen ads, fades back in, and ends in OnSceneFadeIn, where sIsChangeScene
 * is cleared. All state is static, so the accessors need Initialize to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*=========================================================================================
  システム：シーンマネージャ
=========================================================================================*/
public class SceneManager : EL_Singleton<SceneManager>
{
	//=====================================================================================
	// データメンバ
	//=====================================================================================
	private static Transform sTransform;
	/// <summary>
	/// One root per Game.Scene value. Objects created with iInScene true go here, so DestroyScene
	/// can clear a whole scene.
	/// </summary>
	private static Dictionary<Game.Scene, Transform> sSceneTransforms;
	private static EL_FSM<Game.Scene, SceneManager> sFSM;
	/// <summary>
	/// Set in RequestScene and kept after the change, so it usually equals the current scene. It
	/// starts as TITLE.
	/// </summary>
	private static Game.Scene sRequestScene;
	private static bool sIsChangeScene;
	/// <summary>
	/// The cutout fade used when leaving or entering the battle scene. OnSceneFadeIn and
	/// StartLoadingProcess destroy its object.
	/// </summary>
	private static UI_LoadingCutout sUICutout;
	private static GameObject sGameObject = null;



	//=====================================================================================
	// アクセサ
	//=====================================================================================
	public static Game.Scene GetPreviousScene()
	{
		return sFSM.GetPreviousState();
	}

	public static Game.Scene GetRequestScene()
	{
		return sRequestScene;
	}

	public static Game.Scene GetCurrentScene()
	{
		return sFSM.GetCurrentState();
	}

	public static bool IsChangeScene()
	{
		return sIsChangeScene;
	}

	/*-----------------------------------------------------------------------------------------
	  メンバ関数
	-----------------------------------------------------------------------------------------*/
	// シーンの要求
	public static bool RequestScene(Game.Scene iScene, bool iIsReload)
	{
		// Rejects a request while a change is running. Without iIsReload, it also rejects a repeat
		// of the last requested scene, including TITLE at startup.
		if (IsChangeScene()) return false;
		if (!iIsReload && GetRequestScene() == iScene) return false;



		// シーン遷移フラグ
		sRequestScene = iScene;
		sIsChangeScene = true;

		// フェードアウト開始
		if (GetCurrentScene() == Game.Scene.BATTLE)
		{
			// バトルはカットアウト
			sUICutout = UI_Manager.CreateUI<UI_LoadingCutout>("UI_CutoutFade");
			// The fade reports completion by sending "OnSceneFadeOut" to this manager's
			// GameObject.
			sUICutout.Fade(false, sGameObject, "OnSceneFadeOut");
		}
		else
		{
			// 通常
			EL_ScreenFade.Fade(false, sGameObject, "OnSceneFadeOut");
		}

		// ダイアログ禁止
		UI_Manager.SetQuitDialogEnable(false);

		// 割り込み
		sFSM.Interrupt(Scene.INTERRUPT_FADE_OUT_START);

		return true;
	}

	// 現在のシーンの Transform を取得
	public static Transform GetSceneRoot()
	{
		return sSceneTransforms[GetCurrentScene()];
	}

	// 現在のシーンのオブジェクトに通知する、ＳｅｎｄＭｅｓｓａｇｅは SendMessageOptions.DontRequireReceiver で呼び出す
	public static void Broadcast(string iMessage, object iParameter)
	{
		GameObject zRootObject = GetSceneRoot().gameObject;
		zRootObject.BroadcastMessage(iMessage, iParameter, SendMessageOptions.DontRequireReceiver);
	}
		
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource) where T_TYPE : Component
	{
		return Instantiate(iResource, true);
	}
		
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource, Vector3 iPosition, Quaternion iRotation) where T_TYPE : Component
	{
		return Instantiate(iResource, iPosition, iRotation, true);
	}
		
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource, bool iInScene) where T_TYPE : Component
	{
		return Instantiate(iResource, Vector3.zero, Quaternion.identity, iInScene);
	}
		
	/// <summary>
	/// All overloads end here. The position and rotation are local to the current scene root when
	/// iInScene is true, and local to no parent otherwise.
	/// </summary>
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource, Vector3 iPosition, Quaternion iRotation, bool iInScene) where T_TYPE : Component
	{
		T_TYPE zComponent = GameObject.Instantiate(iResource) as T_TYPE;
		if (zComponent != null)
		{
			Transform zTransform = zComponent.GetComponent<Transform>();
			if (zTransform != null)
			{
				if (iInScene) zTransform.parent = sSceneTransforms[GetCurrentScene()];
				zTransform.localPosition = iPosition;
				zTransform.localRotation = iRotation;
			}
		}
		return zComponent;
	}

	// シーンの終了を通知
	public void SceneTerminate()
	{
		// The second argument is passed through to the state machine on the exit path.
		// StartLoadingProcess calls ChangeState without it.
		sFSM.ChangeState(GetRequestScene(), true);
	}

	// シーンの開始を通知
	public void SceneStart()
	{
		FinishLoading();
	}

	// シーンの破棄プロセス
	public IEnumerator DestroyScene(Game.Scene iScene)
	{
		Transform zTransform = sSceneTransforms[iScene];

		// Destroy takes effect after the frame, so the yield is needed for childCount to drop.
		// Without it the loop would never end. Children are removed one per frame.
		while (zTransform.childCount > 0)
		{
			Destroy(zTransform.GetChild(0).gameObject);
			yield return null;
		}
	}

	// フェードアウト完了で読み込み
	private void OnSceneFadeOut()
	{
		sFSM.Interrupt(Scene.INTERRUPT_FADE_OUT_FINISH);
		StartLoading();
	}

	// フェードイン完了で終了
	private void OnSceneFadeIn()
	{
		if (sUICutout != null)
		{
			Destroy(sUICutout.gameObject);
		}

		// ダイアログ許可
		UI_Manager.SetQuitDialogEnable(true);
		sIsChangeScene = false;
		sFSM.Interrupt(Scene.INTERRUPT_FADE_IN_FINISH);
	}

	// 読み込み開始
	private void StartLoading()
	{
		StartCoroutine(StartLoadingProcess());
	}

	// 読み込み開始プロセス
	private IEnumerator StartLoadingProcess()
	{
		// カットアウトフェード完了待ち
		while (sUICutout != null && !sUICutout.IsFinish())
		{
			yield return null;
		}

		if (sUICutout != null)
		{
			Destroy(sUICutout.gameObject);
		}

		// フェードの完了待ち
		while (EL_ScreenFade.IsFading())
		{
			yield return null;
		}



		// ロードのUI有効化
		UI_Manager.StartLoadingUI();

		// フェードを暗転
		EL_ScreenFade.Fade(true);

		// フェードの完了待ち
		while (EL_ScreenFade.IsFading())
		{
			yield return null;
		}



		// 割り込み
		int zRet = sFSM.Interrupt(Scene.INTERRUPT_LOADING_START);

		// 受け取り側で省略するとここでシーン遷移が実行される
		if (zRet == 0)
		{
			sFSM.ChangeState(GetRequestScene());
		}
	}

	// 読み込み終了
	private void FinishLoading()
	{
		// 割り込み
		sFSM.Interrupt(Scene.INTERRUPT_LOADING_FINISH);

		StartCoroutine(FinishLoadingProcess());
	}

	// 読み込み終了プロセス
	private IEnumerator FinishLoadingProcess()
	{

		// フェードを明転
		EL_ScreenFade.Fade(false);

		// フェードの完了待ち
		while (EL_ScreenFade.IsFading())
		{
			yield return null;
		}

		// ロードのUI無効化
		UI_Manager.FinishLoadingUI();

		// バトルはカットアウト
		if (GetRequestScene() == Game.Scene.BATTLE)
		{
			sUICutout = UI_Manager.CreateUI<UI_LoadingCutout>("UI_CutoutFade");

			// フェードを暗転
			EL_ScreenFade.Fade(true);

			// フェードの完了待ち
			while (EL_ScreenFade.IsFading())
			{
				yield return null;
			}

			sUICutout.Fade(true, sGameObject, "OnSceneFadeIn");
		}
		else
		{
			// 通常
			EL_ScreenFade.Fade(false);

			// フェードの完了待ち
			while (EL_ScreenFade.IsFading())
			{
				yield return null;
			}

			// チュートリアルが終了していたら
			if (TutorialManager.IsFinish())
			{
				bool zOpenExchengerButton = false;
				if (GetPreviousScene() == Game.Scene.BATTLE)
				{
					if (Game.IsShowExchenger())
					{
						zOpenExchengerButton = true;
					}
				}



				// 交換所起動
				if (zOpenExchengerButton)
				{
					// 広告を解除していなかったら
					if (!Game.IsReleaseAd())
					{
						// AdMob 一時停止、OFに変更
						Native.TerminateAdView();
					}

					yield return null;

					// フルスクリーン広告用ビュー起動
					Native.ShowFullScreenAds();
					Game.SetShowExchenger(false);

					yield return null;

					// フルスクリーン広告用ビューの起動待ち
					while (Native.IsFullScreenAds())
					{
						yield return null;
					}

					yield return null;


					// 広告を解除していなかったら
					if (!Game.IsReleaseAd())
					{
						// AdMob 起動、ON (一度シーン遷移しないと起動されないかもしれない、広告が出ない場合は端末再起動)
						Native.InitializeAdView();
					}
				}
			}

			EL_ScreenFade.Fade(true, sGameObject, "OnSceneFadeIn");
		}

		// 割り込み
		sFSM.Interrupt(Scene.INTERRUPT_FADE_IN_START);

	}


	/*-----------------------------------------------------------------------------------------
	  継承：
	-----------------------------------------------------------------------------------------*/
	// 初期化
	protected override void Initialize()
	{
		sGameObject = gameObject;
		sTransform = transform;
		sSceneTransforms = new Dictionary<Game.Scene, Transform>();
		sFSM = new EL_FSM<Game.Scene, SceneManager>();
		sRequestScene = Game.Scene.TITLE;
		sIsChangeScene = false;



		// シーンルートの配置
		foreach (Game.Scene zScene in System.Enum.GetValues(typeof(Game.Scene)))
		{
			Transform zTransform = (new GameObject()).transform;
			zTransform.name = zScene.ToString();
			zTransform.parent = sTransform;
			zTransform.localPosition = Vector3.zero;
			zTransform.localRotation = Quaternion.identity;
			zTransform.localScale = Vector3.one;
			sSceneTransforms.Add(zScene, zTransform);
		}



		// シーンステートの登録
		sFSM.Initialize(this);
		sFSM.AddState(Game.Scene.TITLE, new Scene_Title());
		sFSM.AddState(Game.Scene.STAGE_SELECT, new Scene_StageSelect());
		sFSM.AddState(Game.Scene.UNIT_SELECT, new Scene_UnitSelect());
		sFSM.AddState(Game.Scene.BATTLE, new Scene_Battle());
		sFSM.AddState(Game.Scene.BOOK, new Scene_Book());
	}

	// 最前面のメニューの取得
	private ELEZ_Menu GetForegroundMenu()
	{
		// メニューを取得
		ELEZ_Menu[] zMenus = EL_Singleton<UI_Manager>.GetInstance().GetComponentsInChildren<ELEZ_Menu>();
			
		// インデックスが最大のもの
		ELEZ_Menu zTarget = null;
		foreach (ELEZ_Menu zMenu in zMenus)
		{
			// メニューが起動していなかったら中止
			if (!zMenu.IsBoot()) continue;

			// 最も前にあるものとして代入
			if (zTarget == null)
			{
				zTarget = zMenu;
			}
			// より前にあるメニューを発見
			else if (zTarget.transform.position.z > zMenu.transform.position.z)
			{
				zTarget = zMenu;
			}
		}
		return zTarget;
	}

	// 更新
	private void Update()
	{
		// ステートマシーンを更新
		sFSM.Update();


		if (IsChangeScene()) return;

		// チュートリアルが終了していないとき
		if (!TutorialManager.IsFinish()) return;


		// 戻る
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// タイトル
			if (GetCurrentScene() == Game.Scene.TITLE)
			{
				// 最前面のメニュー
				ELEZ_Menu zMenu = GetForegroundMenu();

				// タイトルメニューの場合
				if (zMenu.name == "Menu_Title")
				{
					// 終了ダイアログを起動
					UI_Manager.BootQuitDialog();
				}
				// その他のメニューの場合
				else
				{
					zMenu.Terminate();
				}
			}
			// ステージ選択
			else if (GetCurrentScene() == Game.Scene.STAGE_SELECT)
			{
				// 最前面のメニュー
				ELEZ_Menu zMenu = GetForegroundMenu();

				// ステージ選択メニューの場合
				if (zMenu.name == "Menu_StageSelect")
				{
					RequestScene(Game.Scene.TITLE, false);
				}
				// その他のメニューの場合
				else
				{
					zMenu.Terminate();
				}
			}
			// ユニット選択
			else if (GetCurrentScene() == Game.Scene.UNIT_SELECT)
			{
				// 最前面のメニュー
				ELEZ_Menu zMenu = GetForegroundMenu();
				// ユニット選択メニューの場合
				if (zMenu.name == "Menu_UnitSelect")
				{
					RequestScene(Game.Scene.STAGE_SELECT, false);
				}
				// その他のメニューの場合
				else
				{
					zMenu.Terminate();
				}
			}
			// バトル
			else if (GetCurrentScene() == Game.Scene.BATTLE)
			{
				// 最前面のメニュー
				ELEZ_Menu zMenu = GetForegroundMenu();
						

				// ポーズ
				if (zMenu.name == "Menu_Battle")
				{
					// バトルの起動中か
					if (!BattleManager.IsBattle()) return;

					// ポーズ中でないなら
					if (BattleManager.IsPause()) return;

					// ポーズメニュー起動
					Menu_Battle zMenuBattle = zMenu.GetComponent<Menu_Battle>();
					if (zMenuBattle != null)
					{
						zMenuBattle.BootPauseMenu();
					}
				}
					
				// リザルト
				else if (zMenu.name == "Menu_Result")
				{
				}
				// その他のメニューの場合
				else
				{
					zMenu.Terminate();
				}
			}
			// ブック
			else if (GetCurrentScene() == Game.Scene.BOOK)
			{
				// 最前面のメニュー
				ELEZ_Menu zMenu = GetForegroundMenu();

				// ブックメニュー
				if (zMenu.name == "Menu_Book")
				{
					RequestScene(GetPreviousScene(), false);
				}
				// 動物の詳細メニュー
				else if (zMenu.name == "Menu_BookDetail")
				{
					Menu_BookDetail zMenuDetail = zMenu.GetComponent<Menu_BookDetail>();
					if (zMenuDetail != null)
					{
						zMenuDetail.BookClose();
					}
				}
				// その他のメニュー
				else
				{
					zMenu.Terminate();
				}
			}
		}
	}
}

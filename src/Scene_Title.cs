/*
 * Sets up the title scene. SetUp frames the menu and configures the shared camera, the title menu
 * is booted a frame later, and unused assets are unloaded. Unless the player came back from the
 * book scene, the regular camera is disabled and a title-movie camera prefab is spawned in its
 * place. SceneTerminate ends the title menu, clears leftover menus, unloads assets and saves game
 * data. Interrupt starts the title music on fade-in and fades it out when leaving for stage
 * select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_Title : Scene {

	//==========================================================================
	//  constant
	//==========================================================================
	private const string MENU_NAME = "Menu_Title";
	
	//--------------------------------------------------------------------------
	//  local instance
	//--------------------------------------------------------------------------
	private Transform mCameraBinder;
	
	protected override IEnumerator SceneInitialize() {
		
		// シーン構築
		SetUp();
		
		yield return null;
		
		// メインメニュー生成
		UI_Manager.BootMenu(null, MENU_NAME);
		
		// ロード画面消去
		yield return null;
		
		// 使わなくなったアセットを開放する
		yield return Resources.UnloadUnusedAssets();
	}
	
	//--------------------------------------------------------------------------
	//	description シーン初期化処理
	//--------------------------------------------------------------------------
	private void SetUp() {
		
		// 枠を作る
		SetUpMenuBackground();
		
		// カメラ設定
		GameObject aCameraController = GameObject.FindWithTag("CameraController");
		CameraController aCameraScript = aCameraController.GetComponent<CameraController>();
		// Returning from the book scene keeps the regular camera. Any other arrival hands the view
		// to the movie camera, which is loaded from Resources and placed at the origin.
		if (SceneManager.GetPreviousScene() != Game.Scene.BOOK) {
			Camera aCamera = aCameraScript.GetComponentInChildren<Camera>();
			aCamera.enabled = false;
			Transform aPrefab = (Transform) Resources.Load("TitleMovie/Camera", typeof(Transform));
			Object.Instantiate (aPrefab, Vector3.zero, Quaternion.identity);
		}
		
		// カメラの向き
		aCameraScript.SetAngle( Vector3.right * 7.0f );
		
		// 初期ズーム値、最小値、最大値
		aCameraScript.SetZoom(2.0f, 2.0f, 10.0f, false);
		
		// cameraをメニュー位置へ移動
		Transform aCameraLocator = GameObject.FindWithTag("CameraLocator_Menu").transform;
		aCameraScript.Bind(aCameraLocator, Vector3.up * 3.8f, Quaternion.identity);
		
		// 回転を無効にする
		aCameraLocator.GetComponent<EL_FlickRotation>().enabled = false;
		
		// カメラを動かす
		aCameraLocator.GetComponent<Animation>().Play();
	}
	
	//--------------------------------------------------------------------------
	//	description シーン終了処理
	//--------------------------------------------------------------------------
	protected override IEnumerator SceneTerminate() {
		
		yield return null;
		
		// Menuが起動していたら終了する
		ELEZ_Menu aMenu = UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME, false);
		// The menu is terminated whenever it exists. One frame passes before DestroyMenus removes
		// anything left.
		if (aMenu != null) {
			aMenu.Terminate();
		}
		yield return null;
		
		// Menuが残っていないか確認して残っていたら消す
		UI_Manager.DestroyMenus();
		
		yield return null;

		// 使わなくなったアセットを開放する
		yield return Resources.UnloadUnusedAssets();

		// セーブ
		GameData.Save(true);
	}
	
	public override int Interrupt(int iParameter) {
		
		// 前のシーンで鳴らしていたbgm
		if (iParameter == Scene.INTERRUPT_FADE_IN_START) {
			// Runs at every fade-in start; Play ignores a request for the BGM that is already
			// current.
			SoundManager.Play(BGM.TITLE);
		}
		
		// 次のシーンに合わせて次のbgmを鳴らし切る
		if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH) {
			// The music fades over one second only when leaving for stage select. Other
			// destinations keep it playing.
			if (SceneManager.GetRequestScene() == Game.Scene.STAGE_SELECT) {
				SoundManager.Stop(1.0f);
			}
		}
		
		return base.Interrupt(iParameter);
	}
}

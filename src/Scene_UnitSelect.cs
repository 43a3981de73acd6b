/*
 * Sets up the unit-select scene. SetUp frames the menu and places the camera, the UI drag
 * threshold is lowered to 10 for this scene, and the unit-select menu is booted. SceneTerminate
 * ends the unit-select and unit-info menus, saves game data, clears leftover menus and restores
 * the drag threshold to 32 before unloading assets. Interrupt fades the music out only when the
 * next scene is battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_UnitSelect : Scene {

	//==========================================================================
	//  constant
	//==========================================================================
	private const string MENU_NAME = "Menu_UnitSelect";

	protected override IEnumerator SceneInitialize() {
		
		// シーン構築
		SetUp();
		
		yield return null;
		
		// ドラッグ許容値を設定
		GameObject aUIManager = GameObject.FindWithTag("UIManager");
		// The threshold is lowered from the 32 that SceneTerminate restores, so smaller pointer
		// movements count as drags here. The two values must stay paired, or other scenes inherit
		// this setting.
		aUIManager.GetComponent<UIManager>().dragThreshold = 10.0f;
		
		yield return null;
		
		// メインメニュー生成
		UI_Manager.BootMenu(null, MENU_NAME);
		
		// 使わなくなったアセットを開放する
		yield return null;
		yield return null;
		yield return Resources.UnloadUnusedAssets();
		
		yield return null;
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
		if (aMenu != null) {
			aMenu.Terminate();
		}
		
		yield return null;
		
		// Menu_UnitSelectInfoが起動していたら終了する
		aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_UnitSelectInfo", false);
		// The info menu is looked up and terminated separately, one frame after the main
		// unit-select menu.
		if (aMenu != null) {
			aMenu.Terminate();
		}
		
		yield return null;
		
		// Game data is saved after both menus have been told to terminate and before leftover
		// menus are destroyed.
		GameData.Save(true);
		
		yield return null;
		
		// Menuが残っていないか確認して残っていたら消す
		UI_Manager.DestroyMenus();
		
		yield return null;
		
		// ドラッグ許容値を元に戻す
		GameObject aUIManager = GameObject.FindWithTag("UIManager");
		aUIManager.GetComponent<UIManager>().dragThreshold = 32.0f;

		// 使わなくなったアセットを開放する
		yield return Resources.UnloadUnusedAssets();
		
		yield return null;
	}
	
	public override int Interrupt(int iParameter) {
		
		if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH) {
			// 次のシーンに合わせて次のbgmを鳴らし切る
			if (SceneManager.GetRequestScene() == Game.Scene.BATTLE) {
				// Only battle as the next scene fades the music, over one second. Any other
				// destination leaves it playing.
				SoundManager.Stop(1.0f);
			}
		}
		
		return base.Interrupt(iParameter);
	}
}

/*
 * Sets up the stage-select scene inside the Main level. SceneInitialize makes sure Main is loaded,
 * then SetUp frames the menu and parks the camera at the menu locator, and the stage-select menu
 * is booted. SceneTerminate shuts down the level-select menu, then the detail menu, then the
 * stage-select menu, waiting for each one to deactivate before it clears leftovers and unloads
 * assets. Interrupt ties the background music to fade transitions: it starts the menu track on
 * arrival from battle or title and fades the music out when heading to the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_StageSelect : Scene {

	//==========================================================================
	//  constant
	//==========================================================================
	private const string MENU_NAME = "Menu_StageSelect";

	protected override IEnumerator SceneInitialize() {
		// Main is loaded only when another level is current. When the scene is entered from Main
		// itself, the existing level is reused.
		if (Application.loadedLevelName != "Main") {
			Application.LoadLevel("Main");
		}
		// SetUp finds objects by tag, so it has to wait until the level load has completed.
		while (Application.isLoadingLevel == true) {
			yield return null;
		}
		SetUp();
		UI_Manager.BootMenu(null, MENU_NAME);
		
		// ロード画面消去をメニューの初期化と同時に行う
		yield return null;
		yield return null;
		
		// 使わなくなったアセットを開放する
		yield return Resources.UnloadUnusedAssets();
	}
	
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
		// The camera is bound 3.8 units above the locator, so playing the locator's animation
		// below moves the camera with it while flick rotation stays off.
		aCameraScript.Bind(aCameraLocator, Vector3.up * 3.8f, Quaternion.identity);
		
		// 回転を無効にする
		aCameraLocator.GetComponent<EL_FlickRotation>().enabled = false;
		
		// カメラを動かす
		aCameraLocator.GetComponent<Animation>().Play();
	}
	
	protected override IEnumerator SceneTerminate() {
		yield return null;
		
		// Menu_LevelSelectが起動していたら終了する
		ELEZ_Menu aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_LevelSelect", false);
		if (aMenu != null && aMenu.IsBoot() == true) {
			aMenu.Terminate();
		}
		yield return null;
		// Once a menu is told to terminate, the scene waits until its GameObject goes inactive,
		// and a null menu skips the wait. The same terminate-then-wait step runs for each menu in
		// turn.
		while ( (aMenu != null) && (aMenu.gameObject.active == true) ) {
			yield return null;
		}
		aMenu = null;
		
		// Menu_StageSelectDetailが起動していたら終了する
		aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_StageSelectDetail", false);
		if (aMenu != null && aMenu.IsBoot() == true) {
			aMenu.Terminate();
		}
		yield return null;
		while ( (aMenu != null) && (aMenu.gameObject.active == true) ) {
			yield return null;
		}
		aMenu = null;
		
		// Menuが起動していたら終了する
		aMenu = UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME, false);
		if (aMenu != null && aMenu.IsBoot() == true) {
			aMenu.Terminate();
		}
		yield return null;
		while ( (aMenu != null) && (aMenu.gameObject.active == true) ) {
			yield return null;
		}
		aMenu = null;
		
		// Menuが残っていないか確認して残っていたら消す
		UI_Manager.DestroyMenus();
		
		yield return null;
		
		// 使わなくなったアセットを開放する
		yield return Resources.UnloadUnusedAssets();
		
		yield return null;
	}
	
	public override int Interrupt(int iParameter) {
		
		// 前のシーンで鳴らしていたbgm
		if (iParameter == Scene.INTERRUPT_FADE_IN_START) {
			// Only arrivals from battle or title switch to the menu track. From any other scene
			// the music already playing is left as it is.
			if (SceneManager.GetPreviousScene() == Game.Scene.BATTLE) {
				SoundManager.Play(BGM.MENU);
			}else if (SceneManager.GetPreviousScene() == Game.Scene.TITLE) {
				SoundManager.Play(BGM.MENU);
			}
		}
		
		// 次のシーンに合わせて次のbgmを鳴らし切る
		if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH) {
			// The music fades out over one second, and only when the next scene is the title.
			if (SceneManager.GetRequestScene() == Game.Scene.TITLE) {
				SoundManager.Stop(1.0f);
			}
		}
		
		return base.Interrupt(iParameter);
	}
}

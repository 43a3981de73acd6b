/*
 * Book scene state. On entry it builds the shared map background and unlocked-animal books, points
 * the camera at the menu locator, and boots "Menu_Book". On exit it ends and destroys the menus,
 * resets the camera zoom, and frees unused assets. Its Interrupt adds nothing to the base
 * behaviour.
 */
using UnityEngine;
using System.Collections;

/*=========================================================================================
  クラス：シーン・本
=========================================================================================*/
public class Scene_Book : Scene
{
	/*-----------------------------------------------------------------------------------------
	  定数
	-----------------------------------------------------------------------------------------*/
	// メニュー
	private const string MENU_NAME = "Menu_Book";



	/*-----------------------------------------------------------------------------------------
	  継承：シーン
	-----------------------------------------------------------------------------------------*/
	// 開始処理
	protected override IEnumerator SceneInitialize()
	{
		SetUp();
		yield return null;


		// メニューの起動
		UI_Manager.BootMenu(null, MENU_NAME);
		yield return null;

		yield return null;
		// 不要アセットの解放
		// 読み込んだアセットを解放する、明示することは基本ないはずだが、GBのロードなどが残ることがあるので使用しておく
		yield return Resources.UnloadUnusedAssets();
	}

	// 本のシーンの初期化
	private void SetUp()
	{
		// 他のシーンと互換を取るためのメニュー用バック作成
		SetUpMenuBackground();




		// シーンに同梱したカメラ移動の初期化
		GameObject zCameraControllerObject = GameObject.FindWithTag("CameraController");
		// These lookups expect objects tagged "CameraController" and "CameraLocator_Menu" to
		// already exist in the loaded map.
		CameraController zCameraController = zCameraControllerObject.GetComponent<CameraController>();

		zCameraController.SetAngle(Vector3.right * 7.0f);
		zCameraController.SetZoom(2.0f, 2.0f, 10.0f, false);



		// カメラをメニューロケーターにバインド
		Transform zLocator = GameObject.FindWithTag("CameraLocator_Menu").transform;
		zLocator.localRotation = Quaternion.identity;
		// The camera follows the locator from 3.8 units above it. Flick rotation is turned on and
		// the locator's animation is stopped, so the player turns the view by hand.
		zCameraController.Bind(zLocator, Vector3.up * 3.8f, Quaternion.identity);
		zLocator.GetComponent<EL_FlickRotation>().enabled = true;
		zLocator.GetComponent<Animation>().Stop();
	}

	// 終了処理
	protected override IEnumerator SceneTerminate()
	{
		yield return null;



		// メニューの終了
		ELEZ_Menu aMenu = UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME, false);
		if (aMenu != null)
		{
			aMenu.Terminate();
		}
		yield return null;

		// メニューが終了するまで待つ
		yield return null;
			
		// メニューの破棄
		UI_Manager.DestroyMenus();
		yield return null;



		// カメラを解放
		GameObject aCameraControllerObject = GameObject.FindWithTag("CameraController");
		CameraController aCameraController = aCameraControllerObject.GetComponent<CameraController>();
		// Resets the zoom that SetUp applied, so the camera does not carry the book's zoom into
		// the next scene.
		aCameraController.SetZoomForce(0.0f);
		yield return null;




		// 不要アセットの解放
		// 読み込んだアセットを解放する、明示することは基本ないはずだが、GBのロードなどが残ることがあるので使用しておく
		yield return Resources.UnloadUnusedAssets();
	}


	/*-----------------------------------------------------------------------------------------
	  継承：ステート
	-----------------------------------------------------------------------------------------*/
	// 割り込み処理
	public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
		}

		return base.Interrupt(iParameter);
	}
}

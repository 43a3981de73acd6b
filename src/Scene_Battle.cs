/*
 * Battle scene state. It loads and instantiates the BattleManager prefab under the battle root and
 * waits for its preparation. On exit it waits for the manager to finish and then frees unused
 * assets. Its interrupts start the battle music and begin play at the end of the fade in, and fade
 * the music out when leaving.
 */
using UnityEngine;
using System.Collections;

/*=========================================================================================
  クラス：シーン・バトル
=========================================================================================*/
public class Scene_Battle : Scene
{
	/*-----------------------------------------------------------------------------------------
	  継承：
	-----------------------------------------------------------------------------------------*/
	// 開始処理
	protected override IEnumerator SceneInitialize()
	{
		BattleManager aResource = Resources.Load("Objects/BattleManager", typeof(BattleManager)) as BattleManager;
		yield return null;

		SceneManager.Instantiate(aResource);
		yield return null;

		aResource = null;

		// バトル開始準備
		yield return BattleManager.GetInstance().Prepare();

		// エフェクトが散るのを待つ
		yield return new WaitForSeconds(3.0f);
		yield return null;
	}

	// 終了処理
	protected override IEnumerator SceneTerminate()
	{
		// A null check, so teardown still frees assets when no BattleManager exists.
		if (BattleManager.GetInstance() != null)
		{
			// 終了処理待ち
			yield return BattleManager.GetInstance().Finish();
			BattleManager.Terminate();
		}

		// 不要アセットの解放
		// 読み込んだアセットを解放する、明示することは基本ないはずだが、GBのロードなどが残ることがあるので使用しておく
		yield return Resources.UnloadUnusedAssets();
	}

	// 割り込み処理
	public override int Interrupt(int iParameter)
	{

		// フェードイン開始で、BGMの再生
		if (iParameter == Scene.INTERRUPT_FADE_IN_START)
		{
			SoundManager.Play(BGM.BATTLE);
		}
		// ゲーム開始
		else if (iParameter == Scene.INTERRUPT_FADE_IN_FINISH)
		{
			// Begin runs only after the fade in has finished, when sIsChangeScene has already been
			// cleared.
			BattleManager.GetInstance().Begin();
		}
		// フェードアウト完了
		else if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH)
		{
			// バトルからバトルへ
			if (SceneManager.GetRequestScene() == Game.Scene.BATTLE)
			{
				// BGMフェードアウト
				SoundManager.Stop(1.0f);
			}

			// バトルからステージ選択へ
			if (SceneManager.GetRequestScene() == Game.Scene.STAGE_SELECT)
			{
				// BGMフェードアウト
				SoundManager.Stop(1.0f);
			}
		}

		// Passing through to the base is what starts the exit on INTERRUPT_LOADING_START.
		return base.Interrupt(iParameter);
	}
}

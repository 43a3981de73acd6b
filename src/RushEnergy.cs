/*
 * Adds a delayed cost to the battle. AddCost replaces any pending amount and delay. During an
 * unpaused battle, Update counts the delay down and then passes the amount to
 * BattleManager.AddCost once. For example, AddCost(5, 2.0f) adds 5 after about two seconds of
 * battle time.
 */
using UnityEngine;

/*=========================================================================================
  クラス：強引エネルギー
=========================================================================================*/
public class RushEnergy : MonoBehaviour
{
	//=====================================================================================
	// データメンバ
	//=====================================================================================
	private int mCount;
	private float mDelay;



	//=====================================================================================
	// メンバ関数
	//=====================================================================================
	public void AddCost(int iCount, float iDelay)
	{
		mCount = iCount;
		mDelay = iDelay;
	}

	// 更新
	private void Update()
	{
		// The delay does not count down during a scene change, a pause, or outside a battle.
		if (SceneManager.IsChangeScene()) return;
		if (BattleManager.IsPause()) return;
		if (!BattleManager.IsBattle()) return;

		if (mCount > 0 && mDelay <= 0.0f)
		{
			BattleManager.AddCost(mCount);
			mCount = 0;
		}
		else
		{
			mDelay -= Time.deltaTime;
		}
	}
}

/*
 * Holds one stage's inspector-set definition, including its wave placements, together with runtime
 * progress: the new flag, the clear flag and the best clear rank.
 */
using UnityEngine;
using System;

[Serializable]
public class Stage {
	
	//--------------------------------------------------------------------------
	//  インスペクタ設定値
	//--------------------------------------------------------------------------
	public	int					ID = 0;
	public	int					RouteID = 0;
	public	int					Difficulty = 0;
	public	int					Reward = 0;
	public	int					InitialCost = 0;
	public	int					EnergyCount = 0;
	public	int					Core_Bronze = 0;
	public	int					Core_Silver = 0;
	public	int					Core_Gold = 0;
	/// <summary>
	/// StageController starts these waves in array order, and a later entry never starts before an
	/// earlier one. Their Seconds values should therefore not decrease along the array.
	/// </summary>
	public	PlacementWave[]		Placements = null;

	//--------------------------------------------------------------------------
	//  ローカルフィールド
	//--------------------------------------------------------------------------
	private bool mIsNew;
	/// <summary>
	/// These progress fields are private, so Unity does not serialize them with the inspector
	/// values. They start false or 0 and change only through the setters.
	/// </summary>
	private bool mIsClear;
	private int mClearRank;

	//--------------------------------------------------------------------------
	//	description stageのID値を返します
	//--------------------------------------------------------------------------
	public int GetID(){
		return ID;
	}
	//--------------------------------------------------------------------------
	//	description stageのロック状態を取得します
	//--------------------------------------------------------------------------
	public bool IsUnlocked() {

		// A stage is unlocked when its ID is at or below the latest ID reported by Stages, so IDs
		// act as a progression order. The debug unlock-all switch opens every stage.
		if (ID <= Stages.GetLatestID())
			return true;

		if (GameDebug.IsUnlockAll())
			return true;

		return false;
	}
	//--------------------------------------------------------------------------
	//	description stageのnewフラグを設定します
	//--------------------------------------------------------------------------
	public void SetNew(bool iIsNew) {
		mIsNew = iIsNew;
	}
	//--------------------------------------------------------------------------
	//	description stage new状態を取得します
	//--------------------------------------------------------------------------
	public bool IsNew() {
		return mIsNew;
	}
	//--------------------------------------------------------------------------
	//	description stageのclearフラグを設定します
	//--------------------------------------------------------------------------
	public void SetClear(bool iIsClear) {
		mIsClear = iIsClear;
	}
	//--------------------------------------------------------------------------
	//	description stageのclear状態を取得します
	//--------------------------------------------------------------------------
	public bool IsClear() {
		return mIsClear;
	}
	//--------------------------------------------------------------------------
	//	description stageのクリア状態を設定します
	//	param1 rank
	//--------------------------------------------------------------------------
	public void SetClearRank(int iRank) {
		// Out-of-range ranks are clamped; for example, 5 is stored as 3 and -1 as 0.
		// UpdateClearRank passes the larger of the new and stored ranks through here, so a stored
		// 2 stays 2 after a rank-1 clear.
		mClearRank = Mathf.Clamp(iRank, 0, 3);
	}
	//--------------------------------------------------------------------------
	//	description stageのクリア状態を取得します
	//--------------------------------------------------------------------------
	public int GetClearRank() {
		return mClearRank;
	}
	//--------------------------------------------------------------------------
	//	description stageのクリア状態を更新します
	//	param1 rank
	//--------------------------------------------------------------------------
	public void UpdateClearRank(int iRank) {
		// 記録しているrankからランクアップしていたのらセットする
		SetClearRank(Mathf.Max(iRank, mClearRank));
	}
}

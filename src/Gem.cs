/*
 * Keeps the gem count as a static value held at 0 or above; GameData loads and saves it.
 */
using UnityEngine;

public class Gem : EL_Singleton<Gem> {

	// 最大数.
	public const int GEM_MAX = 999;

	// 保持数.
	public static int sCount;

	// 保持数を取得する.
	public static int GetCount() {
		return sCount;
	}

	// 保持数を設定する.
	public static void SetCount (int iCount) {
		sCount = Mathf.Max(iCount, 0);
	}

	// 保持数を加算する.
	public static int AddCount(int iValue) {
		int lastCount = sCount;
		SetCount (sCount + iValue);
		// Returns the change actually applied: with 3 gems, adding -5 leaves 0 and returns -3.
		return GetCount () - lastCount;
	}

	// 初期化する.
	protected override void Initialize() {
		sCount = 0;
	}
}

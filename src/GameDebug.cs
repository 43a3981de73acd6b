/*
 * Keeps the debug switches in one static struct, all false until set, and opens or closes the
 * debug menus by name through UI_Manager. Every setter only stores its value except
 * SetDebugRender, which also boots or terminates the render menu to match.
 */
using UnityEngine;

public static class GameDebug {

	//--------------------------------------------------------------------------------
	// 定義.
	//--------------------------------------------------------------------------------

	// デバッグ.
	private struct Parameters {
		public bool DebugRender;			// デバッグ描画の有効.
		public bool UnlockAll;				// 全ユニットを編成可能.
		public bool BattleDebug;
		public bool StopWave;				// UIと背景以外すべて止める.
		public bool NoDamage;				// プレイヤーキャラにダメージなし.
	}
	private static Parameters sParameters;

	// デバッグメニュー名.
	private const string DEBUG_MENU_NAME 		= "Menu_Debug";
	private const string DEBUG_RENDER_MENU_NAME = "Menu_DebugRender";

	//--------------------------------------------------------------------------------
	// パブリックメソッド.
	//--------------------------------------------------------------------------------

	// デバッグメニュを起動する.
	public static bool BootDebugMenu(GameObject iResumeObject) {
		return UI_Manager.BootMenu (iResumeObject, DEBUG_MENU_NAME);
	}

	// デバッグメニュを停止する.
	public static void TerminateDebugMenu() {
		ELEZ_Menu menu = UI_Manager.GetMenu<ELEZ_Menu> (DEBUG_MENU_NAME, false);
		if (menu != null) {
			menu.Terminate();
		}
	}

	// デバッグメニュが起動しているか.
	public static bool IsDebugMenu() {
		ELEZ_Menu menu = UI_Manager.GetMenu<ELEZ_Menu> (DEBUG_MENU_NAME, false);
		// A menu that exists but is not booted counts as closed.
		return menu != null && menu.IsBoot();
	}

	// デバッグ表示
	public static void SetDebugRender(bool iIsRender) {
		sParameters.DebugRender = iIsRender;
		// The flag is read back after it is stored, so the menu follows the value just set;
		// terminating is skipped when no menu is found.
		if (IsDebugRender ()) {
			// 表示.
			UI_Manager.BootMenu (null, DEBUG_RENDER_MENU_NAME);
		} else {
			// 非表示.
			ELEZ_Menu menu = UI_Manager.GetMenu<ELEZ_Menu>(DEBUG_RENDER_MENU_NAME, false);
			if (menu != null) {
				menu.Terminate();
			}
		}
	}
	public static bool IsDebugRender() {
		return sParameters.DebugRender;
	}
	// 全ユニットを編成可能.
	public static void SetUnlockAll(bool iIs) {
		sParameters.UnlockAll = iIs;
	}
	public static bool IsUnlockAll() {
		return sParameters.UnlockAll;
	}
	// バトルデバッグ.
	public static void SetBattleDebug(bool iIs) {
		sParameters.BattleDebug = iIs;
	}
	public static bool IsBattleDebug() {
		return sParameters.BattleDebug;
	}
	// ウェーブ停止中.
	public static void SetStopWave(bool iIs) {
		sParameters.StopWave = iIs;
	}
	public static bool IsStopWave() {
		return sParameters.StopWave;
	}
	// ダメージなし.
	public static void SetNoDamage(bool iIs) {
		sParameters.NoDamage = iIs;
	}
	public static bool IsNoDamage() {
		return sParameters.NoDamage;
	}
}

/*
 * Looks up localized text by ID. Initialize keeps the imported List as a static array and builds
 * an ID map from it. GetString casts the found entry, so the caller gets the text for the current
 * language.
 */
using UnityEngine;

// ゲーム文字列.
public class GameStrings : EL_XMLImportSingleton<GameStrings> {

	// リスト.
	public GameString[] List;

	// ゲーム文字列マップ.
	private static EL_IDMap<string, GameString> sGameStringMap;

	//--------------------------------------------------------------------------------
	// パブリックメソッド.
	//--------------------------------------------------------------------------------

	// ゲーム文字列リスト.
	private static GameString[] sGameStrings = null;

	// 文字列を取得する.
	public static string GetString (string iID) {
		return (string)GetGameString (iID);
	}
	public static string GetString (string iID, params object[] iParams) {
		// The looked-up text is the format string: text "{0} gems" with 5 gives "5 gems".
		return string.Format (GetString (iID), iParams);
	}

	// ゲーム文字列リストを取得する.
	public static GameString[] GetGameStrings () {
		return sGameStrings;
	}

	// ゲーム文字列を取得する.
	public static GameString GetGameString (string iID) {
		// An unknown ID gives null.
		return sGameStringMap.ContainsKey (iID) ? sGameStringMap [iID] : null;
	}

	// 初期化する.
	protected override void Initialize () {
		sGameStrings = List;
		sGameStringMap = new EL_IDMap<string, GameString> (List);
	}
}

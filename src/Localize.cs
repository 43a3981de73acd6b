/*
 * Holds the current language in a static field and resolves Localize.String values to their
 * Japanese or English text for that language.
 */
using UnityEngine;

public class Localize {

	// 言語.
	public enum Language : int {
		JAPANESE = 0,		// 日本語.
		ENGLISH = 1,		// 英語.
	}
	/// <summary>
	/// Stays ENGLISH until a SetLanguage call.
	/// </summary>
	public static Language sLanguage = Language.ENGLISH;

	//--------------------------------------------------------------------------------
	// パブリックメソッド.
	//--------------------------------------------------------------------------------

	// 言語を設定する.
	public static void SetLanguage (int iLanguageValue) {
		// 999 means no saved choice: a Japanese system language selects JAPANESE and any other
		// selects ENGLISH; unknown stored values also fall back to ENGLISH.
		if (iLanguageValue == 999) {
			SetLanguage(Application.systemLanguage == SystemLanguage.Japanese ? Language.JAPANESE : Language.ENGLISH);
		} else if (iLanguageValue == (int)Language.JAPANESE) {
			SetLanguage(Language.JAPANESE);
		} else if (iLanguageValue == (int)Language.ENGLISH) {
			SetLanguage(Language.ENGLISH);
		} else {
			SetLanguage(Language.ENGLISH);
		}
	}
	public static void SetLanguage (Language iLanguage) {
		sLanguage = iLanguage;
	}

	// 言語を取得する.
	public static Language GetLanguage (){
		return sLanguage;
	}

	//--------------------------------------------------------------------------------
	// パブリッククラス.
	//--------------------------------------------------------------------------------

	// 文字列.
	[System.Serializable]
	public class String {
		public string Japanese;				// 日本語
		public string English;				// 英語

		public string Get () {
			string text = null;
			// Picks the field for the current language at each call, so a language change applies
			// to strings already held.
			switch (Localize.GetLanguage ()) {
			case Localize.Language.JAPANESE:
					text = Japanese;
					break;
			case Localize.Language.ENGLISH:
					text = English;
					break;
			}
			return text;
		}
		public override string ToString () {
			return Get ();
		}
		/// <summary>
		/// Lets a String be used wherever a string is expected, as GameStrings.GetString does with
		/// its cast.
		/// </summary>
		public static implicit operator string (String iValue) {
			return iValue.Get ();
		}
	}
}

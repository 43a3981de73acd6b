/*
 * Persists player progress and settings in Unity PlayerPrefs. Load copies stored values into the
 * static state of Game, Localize, TutorialManager, Gem, Stages, Animals, DailyBonuses and
 * SoundManager, and Save writes the same values back and flushes them. Keys are either plain names
 * or a formatted prefix joined to a field name, such as ST_005_02_IsClear. Load and Save must
 * build each key the same way, or saved data is not found again. Every read supplies a default, so
 * a fresh install loads defaults. Saves run on pause and quit but are skipped in battle unless
 * forced, and Reset wipes all keys and writes defaults.
 */
using UnityEngine;
using System;
using System.Globalization;

public class GameData : EL_Singleton<GameData> {

	//--------------------------------------------------------------------------------
	// 定義.
	//--------------------------------------------------------------------------------

	// バージョン.
	public const int MAJOR_VERSION = 0;
	public const int MINOR_VERSION = 1;

	// キー.
	private const string KEY_MAJOR_VERSION = "MajorVersion";
	private const string KEY_MINOR_VERSION = "MinorVersion";
	private const string KEY_LATEST_STAGE_ID = "LatestStageID";
	private const string KEY_UNLOCKED = "Unlocked";  
	private const string KEY_CLEAR_RANK = "ClearRank";
	private const string KEY_IS_NEW = "IsNew";
	private const string KEY_IS_CLEAR = "IsClear";  
	private const string KEY_GEM_COUNT = "GemCount";
	private const string KEY_IS_OPEN_REVIEW = "IsOpenReview";
	private const string KEY_IS_RELEASE_AD = "IsReleaseAd";	
	/// <summary>
	/// Filled by string.Format: the category takes the enum name (CATEGORY_LAKE_), stage ID 5 on
	/// route 2 gives ST_005_02_, animal ID 12 gives ANIMAL_012_, and slot 0 gives BattleSlot_000_.
	/// </summary>
	private const string PREFIX_CATEGORY = "CATEGORY_{0}_";
	private const string PREFIX_STAGE_FORMAT = "ST_{0:000}_{1:00}_";
	private const string PREFIX_ANIMAL_FORMAT = "ANIMAL_{0:000}_";
	private const string PREFIX_DAILY_BONUS = "DailyBonus_";	
	private const string PREFIX_BATTLE_SLOT = "BattleSlot_{0:000}_";
	private const string KEY_VOLUME_BGM = "Volume_BGM";
	private const string KEY_VOLUME_SE = "Volume_SE";
	private const string KEY_COUNT = "Count";
	private const string KEY_LAST_DATE = "LastDate";
	private const string KEY_INDEX = "Index";
	private const string KEY_ID = "ID";
	private const string KEY_UNLOCKED_SLOT_COUNT = "UnlockedSlotCount";
	private const string KEY_LANGUAGE = "Language";
	private const string KEY_IS_TUTORIAL_FINISH = "IsTutorialFinish";



	//--------------------------------------------------------------------------------
	// パブリックメソッド.
	//--------------------------------------------------------------------------------

	// 読み込みを行う.
	public static void Load () {
		// 言語を設定する.
		Localize.SetLanguage (GetInt(KEY_LANGUAGE, 999));

		// Flags are stored as 1 or 0 and anything but 1 reads as false; SetReleaseAd also
		// refreshes the ad view at this point.
		Game.SetOpenReview (GetInt(KEY_IS_OPEN_REVIEW, 0) == 1);
		Game.SetReleaseAd(GetInt(KEY_IS_RELEASE_AD, 0) == 1);
		TutorialManager.SetFinish(GetInt(KEY_IS_TUTORIAL_FINISH, 0) == 1);
		// When the tutorial is recorded as finished, an existing tutorial manager object is
		// destroyed during loading.
		if (TutorialManager.GetInstance() != null && TutorialManager.IsFinish()) {
			Destroy(TutorialManager.GetInstance().gameObject);
		}

		// Gem.SetCount clamps a negative stored value to 0.
		Gem.SetCount(GetInt(KEY_GEM_COUNT,  0));

		// カテゴリ.
		string category = string.Empty;
		// string.Format writes the enum member's name, so the key read below is
		// CATEGORY_JUNGLE_IsNew.
		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.JUNGLE);
		Stages.SetIsNewCategory(ROUTE_CATEGORY.JUNGLE, GetInt(category, KEY_IS_NEW, 0) == 1);

		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.WOODS);
		Stages.SetIsNewCategory(ROUTE_CATEGORY.WOODS, GetInt(category, KEY_IS_NEW, 0) == 1);

		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.SAVANNA);
		Stages.SetIsNewCategory(ROUTE_CATEGORY.SAVANNA, GetInt(category, KEY_IS_NEW, 0) == 1);

		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.LAKE);
		Stages.SetIsNewCategory(ROUTE_CATEGORY.LAKE, GetInt(category, KEY_IS_NEW, 0) == 1);

		// Route 1 stages drive the loop, and routes 2 and 3 are fetched with the same ID and used
		// directly, so GetStage must return a stage for each of them; only route 2 keeps a saved
		// IsNew flag.
		foreach (Stage stage_1 in Stages.GetStages (1).Values) {
			string stage = string.Empty;

			// ROUTE1
			stage = string.Format(PREFIX_STAGE_FORMAT, stage_1.ID, 1);
			stage_1.SetClear(GetInt(stage, KEY_IS_CLEAR, 0) == 1);
			stage_1.SetClearRank(GetInt(stage, KEY_CLEAR_RANK, 0));

			// ROUTE2
			Stage stage_2 = Stages.GetStage (stage_1.ID, 2);
			stage = string.Format(PREFIX_STAGE_FORMAT, stage_1.ID, 2);
			stage_2.SetNew(GetInt(stage, KEY_IS_NEW, 0) == 1);
			stage_2.SetClear(GetInt(stage, KEY_IS_CLEAR, 0) == 1);
			stage_2.SetClearRank(GetInt(stage, KEY_CLEAR_RANK, 0));

			// ROUTE3
			Stage stage_3 = Stages.GetStage (stage_1.ID, 3);
			stage = string.Format(PREFIX_STAGE_FORMAT, stage_1.ID, 3);
			stage_3.SetClear(GetInt(stage, KEY_IS_CLEAR, 0) == 1);
			stage_3.SetClearRank(GetInt(stage, KEY_CLEAR_RANK, 0));
		}
		// 最後に挑戦したステージ.
		Stages.SetLatestID(GetInt(KEY_LATEST_STAGE_ID, 0));

		// 動物
		foreach (Animal animal in Animals.GetAnimalMap().Values) {
			string animalKey = string.Empty;
			animalKey = string.Format(PREFIX_ANIMAL_FORMAT, animal.ID);
			// An animal whose ReleaseStage is 0 or less counts as unlocked even with no saved
			// flag.
			animal.SetUnlocked(GetInt(animalKey, KEY_UNLOCKED, 0) == 1 || animal.ReleaseStage <= 0);
			animal.SetNew(GetInt(animalKey, KEY_IS_NEW, 0) == 1);
		}

		Animal[] animals = Animals.GetBattleSlots ();
		// The length of the current battle-slot array decides how many BattleSlot keys are read.
		for (int i = 0; i < animals.Length; i++) {
			string battleSlotKey = string.Empty;
			battleSlotKey = string.Format (PREFIX_BATTLE_SLOT, i);

			int animalID = GetInt (battleSlotKey, KEY_ID, 0);
			// ID 0 is the saved mark for an empty slot and becomes null.
			Animal animal = animalID != 0 ? Animals.GetAnimal (animalID) : null ;
			Animals.SetBattleSlot (i, animal);
		}
		Animals.SetUnlockedSlotCount( GetInt(KEY_UNLOCKED_SLOT_COUNT, 0) );

		// デイリーボーナス.
		DailyBonuses.SetPayableBonusCount(GetInt(PREFIX_DAILY_BONUS, KEY_COUNT, 0));
		DailyBonuses.SetPayableBonusIndex(GetInt(PREFIX_DAILY_BONUS, KEY_INDEX, 0));
		// A missing or empty date leaves the last bonus date as it was.
		string date = GetString (PREFIX_DAILY_BONUS, KEY_LAST_DATE, null);		
		// DateTime.Parse throws on text it cannot read; the date is saved with the invariant culture
		// and read back with it, so a change of the device's culture between runs does not matter.
		if (date != null && date != string.Empty) {			
			DailyBonuses.SetLastBonusDate (DateTime.Parse (date, CultureInfo.InvariantCulture));
		}
		// ボリューム.
		SoundManager.SetIsBGM (GetInt(KEY_VOLUME_BGM,  1) == 1) ;
		SoundManager.SetIsSE( GetInt(KEY_VOLUME_SE,  1) == 1) ;
	}

	// 保存を行う.
	public static void Save (bool iIsForce) {
		// 戦闘中は強制セーブ以外は保存しない.
		if (!iIsForce && SceneManager.GetCurrentScene() == Game.Scene.BATTLE) {
			return;
		}

		// バージョン.
		SetInt(KEY_MAJOR_VERSION, MAJOR_VERSION);
		SetInt(KEY_MINOR_VERSION, MINOR_VERSION);



		// 言語設定を行う.
		SetInt(KEY_LANGUAGE, (int)Localize.GetLanguage ());

		// レビューを開いたか.
		SetInt(KEY_IS_OPEN_REVIEW,  (Game.IsOpenReview() ? 1 : 0));
		// 広告を解除したか.
		SetInt(KEY_IS_RELEASE_AD,  (Game.IsReleaseAd() ? 1 : 0));
		// チュートリアル終了.
		SetInt(KEY_IS_TUTORIAL_FINISH,  (TutorialManager.IsFinish() ? 1 : 0));
		// ジェム
		SetInt(KEY_GEM_COUNT,  Gem.GetCount());

		// カテゴリ.
		string category = string.Empty;
		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.JUNGLE);
		SetInt(category, KEY_IS_NEW, Stages.GetIsNewCategory(ROUTE_CATEGORY.JUNGLE) ? 1 : 0);

		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.WOODS);
		SetInt(category, KEY_IS_NEW, Stages.GetIsNewCategory(ROUTE_CATEGORY.WOODS) ? 1 : 0);

		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.SAVANNA);
		SetInt(category, KEY_IS_NEW, Stages.GetIsNewCategory(ROUTE_CATEGORY.SAVANNA) ? 1 : 0);

		category = string.Format(PREFIX_CATEGORY, ROUTE_CATEGORY.LAKE);
		SetInt(category, KEY_IS_NEW, Stages.GetIsNewCategory(ROUTE_CATEGORY.LAKE) ? 1 : 0);

		// Mirrors Load's loop key for key; a new saved field needs the same key and default
		// handling in both methods.
		foreach (Stage stage_1 in Stages.GetStages (1).Values) {
			string stage = string.Empty;
			// ROUTE1
			stage = string.Format(PREFIX_STAGE_FORMAT, stage_1.ID, 1);
			SetInt(stage, KEY_IS_CLEAR, stage_1.IsClear() ? 1 : 0);
			SetInt(stage, KEY_CLEAR_RANK, stage_1.GetClearRank());

			// ROUTE2
			Stage stage_2 = Stages.GetStage (stage_1.ID, 2);
			stage = string.Format(PREFIX_STAGE_FORMAT, stage_1.ID, 2);
			SetInt(stage, KEY_IS_NEW, stage_2.IsNew() ? 1 : 0);
			SetInt(stage, KEY_IS_CLEAR, stage_2.IsClear() ? 1 : 0);
			SetInt(stage, KEY_CLEAR_RANK, stage_2.GetClearRank());

			// ROUTE3
			Stage stage_3 = Stages.GetStage (stage_1.ID, 3);
			stage = string.Format(PREFIX_STAGE_FORMAT, stage_1.ID, 3);
			SetInt(stage, KEY_IS_CLEAR, stage_3.IsClear() ? 1 : 0);
			SetInt(stage, KEY_CLEAR_RANK, stage_3.GetClearRank());
		}
		// 最後に挑戦したステージ.
		SetInt(KEY_LATEST_STAGE_ID, Stages.GetLatestID());

		// 動物.
		foreach (Animal animal in Animals.GetAnimalMap().Values) {
			string animalKey = string.Empty;
			animalKey = string.Format(PREFIX_ANIMAL_FORMAT, animal.ID);
			SetInt(animalKey, KEY_UNLOCKED, animal.GetUnlocked() ? 1 : 0);
			SetInt(animalKey, KEY_IS_NEW,   animal.IsNew() ? 1 : 0);
		}

		Animal[] animals = Animals.GetBattleSlots ();
		for (int i = 0; i < animals.Length; i++) {
			string battleSlotKey = string.Empty;
			battleSlotKey = string.Format (PREFIX_BATTLE_SLOT, i);

			// Empty slots are saved as ID 0, which Load turns back into null.
			int animalID = animals [i] != null ? animals [i].ID : 0;
			SetInt (battleSlotKey, KEY_ID, animalID);
		}
		SetInt(KEY_UNLOCKED_SLOT_COUNT, Animals.GetUnlockedSlotCount());

		// デイリーボーナス.
		SetString(PREFIX_DAILY_BONUS, KEY_LAST_DATE, DailyBonuses.GetLastBonusDate ().ToString (CultureInfo.InvariantCulture));
		SetInt(PREFIX_DAILY_BONUS, KEY_COUNT, DailyBonuses.GetPayableBonusCount ());
		SetInt(PREFIX_DAILY_BONUS, KEY_INDEX, DailyBonuses.GetPayableBonusIndex ());

		// ボリューム.
		SetInt(KEY_VOLUME_BGM, SoundManager.IsBGM () ? 1 : 0);
		SetInt(KEY_VOLUME_SE, SoundManager.IsSE () ? 1 : 0);

		// Writes all pending PlayerPrefs changes to storage now rather than leaving them until
		// Unity does so on exit.
		PlayerPrefs.Save();
	}

	// リセットを行う.
	public static void Reset () {
		// After all keys are deleted, Load applies its defaults to the values it reads, leaving a
		// missing bonus date unchanged. The forced save then stores those defaults even during
		// battle.
		PlayerPrefs.DeleteAll();
		Load ();
		Save (true);
	}

	//--------------------------------------------------------------------------------
	// プライベートメソッド.
	//--------------------------------------------------------------------------------

	// 初期化する.
	protected override void Initialize () {
		// Saved data is loaded as soon as the singleton initializes.
		Load ();
	}
	/// <summary>
	/// Unity calls this with true when the app goes to the background; the save is non-forced and
	/// so skipped in battle.
	/// </summary>
	private void OnApplicationPause(bool iIsPause){
		if (iIsPause) {
			Save(false);
		}
	}
	private void OnApplicationQuit() {
		Save(false);
	}

	private static void SetInt (string iKey, int iValue) {
		PlayerPrefs.SetInt (iKey, iValue);
	}
	private static void SetBool (string iKey, bool iValue) {
		// Booleans are stored as 1 or 0; GetBool reads any nonzero value as true, while Load's own
		// checks compare with 1.
		SetInt (iKey, iValue ? 1 : 0);
	}
	private static void SetFloat (string iKey, float iValue) {
		PlayerPrefs.SetFloat (iKey, iValue);
	}
	private static void SetString (string iKey, string iValue) {
		PlayerPrefs.SetString (iKey, iValue);
	}

	// プレフィックスを付けて保存する.
	private static void SetInt (string iPrefix, string iKey, int iValue) {
		// Prefix and key are joined with no separator, which is why every prefix format ends in an
		// underscore.
		SetInt (iPrefix + iKey, iValue);
	}
	private static void SetBool (string iPrefix, string iKey, bool iValue) {
		SetBool (iPrefix + iKey, iValue);
	}
	private static void SetFloat (string iPrefix, string iKey, float iValue) {
		SetFloat (iPrefix + iKey, iValue);
	}
	private static void SetString (string iPrefix, string iKey, string iValue) {
		SetString (iPrefix + iKey, iValue);
	}

	private static int GetInt (string iKey, int iDefault) {
		return PlayerPrefs.GetInt (iKey, iDefault);
	}
	private static bool GetBool (string iKey, bool iDefault) {
		return GetInt (iKey, iDefault ? 1 : 0) != 0;
	}
	private static float GetFloat (string iKey, float iDefault) {
		return PlayerPrefs.GetFloat (iKey, iDefault);
	}
	private static string GetString (string iKey, string iDefault) {
		return PlayerPrefs.GetString (iKey, iDefault);
	}

	// プレフィックスを付けて取得する.
	private static int GetInt (string iPrefix, string iKey, int iDefault) {
		return GetInt (iPrefix + iKey, iDefault);
	}
	private static bool GetBool (string iPrefix, string iKey, bool iDefault) {
		return GetBool (iPrefix + iKey, iDefault);
	}
	private static float GetFloat (string iPrefix, string iKey, float iDefault) {
		return GetFloat (iPrefix + iKey, iDefault);
	}
	private static string GetString (string iPrefix, string iKey, string iDefault) {
		return GetString (iPrefix + iKey, iDefault);
	}
}

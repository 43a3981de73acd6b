/*
 * Holds game-wide definitions: the Unity layer and navigation-area indices, the scene list and
 * other shared enums, plus static flags that other classes read and write. GetLayerMask turns a
 * list of layers into a bit mask for physics queries. SetReleaseAd stores the ad flag and at once
 * shows or removes the ad view through Native. Because GameData.Load calls it, reading saved data
 * at startup also applies the ad state.
 */
using UnityEngine;

// ゲーム.
public class Game {

	//--------------------------------------------------------------------------------
	// 定義.
	//--------------------------------------------------------------------------------

	// レイヤ.
	public enum Layer : int {
		DEFAULT = 0,			// デフォルト.
		TRANSPARENT_FX = 1,		// 見る部分
		IGNORE_RAYCAST = 2,		// レイキャストを無視.
		WATER = 4,				// 水
		UI = 8,					// UI.
		UI_IGNORE_RAYCAST = 9,	// UI レイキャストを無視.
		UNIT_BASE = 10,			// 味方ユニットベースのオブジェクトを見つけるセンサー.
		SEARCH_SENSOR = 11,		// 敵を見つけるセンサー.
		SEARCH_SENSOR_GROUND = 12,	// 敵を見つけるセンサー 地上のみ.
		ANIMAL = 13,			// 味方ユニット.
		ENEMY_GROUND = 14,		// 敵ユニット 地上.
		ENEMY_AIR = 15,			// 敵ユニット 飛行.
		GROUND = 16,			// 地面.
		ATTACK = 17,			// 攻撃のコライダー.
		ATTACK_GROUND = 18,		// 地上攻撃のコライダー.
		ATTACK_SUPPORT = 19,	// サポート攻撃.
		CRYSTAL = 20,			// クリスタル.
		CRYSTAL_HOLDER = 21,	// クリスタルホルダ
		GOAL = 22, 				// ゴールトリガ.
		HALFWAY_POINT = 23,		// 中間ポイント.
		UI_ANIMAL = 24,			// 動物UI
		TUNNEL = 25,			// トンネル
		UI_DROPTARGET = 26,		// UI ドロップターゲット.
		ANIMAL_BOOK = 27,		// ずかん.
		TITLE_MOVIE = 28,		// ムービー.
	};


	// ナビゲーションレイヤ.
	public enum NavLayer: int {
		DEFAULT = 0,				// デフォルト.
		NOT_WALKABLE = 1,			// 歩行不可.
		JUMP = 2,					// ジャンプ.
		GROUND = 3,					// 地上.
		AIR = 4,					// 飛行.
	};

	// バトルの時間スケール.
	public const float BATTLE_TIME_SCALE = 1.2f;

	// シーン.
	public enum Scene : int {
		TITLE = 0,			// タイトルシーン.
		STAGE_SELECT,		// ステージ選択シーン.
		UNIT_SELECT,		// ユニット選択シーン.
		BATTLE,				// バトルシーン.
		BOOK,				// アニマルブックシーン.
	};

	//--------------------------------------------------------------------------------
	// プロパティ.
	//--------------------------------------------------------------------------------
	// 広告を解除したか.
	private static bool sIsReleaseAd;

	// クリアしたか
	private static bool sIsClear;

	// 全てのステージになっているかどうか
	private static bool sIsAllStage;

	// ニュー表示
	private static bool sIsShowExchanger = false;

	// レビューオープン
	private static bool	sIsOpenReview = false;

	//--------------------------------------------------------------------------------
	// パブリックメソッド.
	//--------------------------------------------------------------------------------

	// レイヤマスクを取得する.
	public static LayerMask GetLayerMask(params Layer[] iLayers) {
		// Each layer sets bit 1 << index: GROUND (16) and ANIMAL (13) give 65536 + 8192 = 73728; a
		// repeated layer sets the same bit again, and no arguments give 0.
		LayerMask mask = 0;
		foreach (Layer layer in iLayers) {
			mask |= 1 << (int)layer;
		}
		return mask;
	}

	// レイヤマスクを取得する.
	public static LayerMask GetLayerMask(params NavLayer[] iLayers) {
		// Same bit building for navigation areas: GROUND (3) and AIR (4) give 8 + 16 = 24.
		LayerMask mask = 0;
		foreach (NavLayer layer in iLayers) {
			mask |= 1 << (int)layer;
		}
		return mask;
	}

	// クリアしたかを設定する.
	public static void SetClear(bool iIs) {
		sIsClear = iIs;
	}

	// クリアしたかを取得する.
	public static bool IsClear() {
		return sIsClear;
	}

	// 全てのステージになっているかどうかを設定する.
	public static void SetAllStage(bool iIs) {
		sIsAllStage = iIs;
	}

	// 全てのステージになっているかどうかを取得する.
	public static bool IsAllStage() {
		return sIsAllStage;
	}

	// NEW を表示する.
	public static void SetShowExchenger(bool iIs) {
		sIsShowExchanger = iIs;
	}

	// NEW を表示しているかを取得する.
	public static bool IsShowExchenger() {
		return sIsShowExchanger;
	}

	// レビューオープンしていたかを設定する.
	public static void SetOpenReview(bool iIs) {
		sIsOpenReview = iIs;
	}

	// レビューオープンしているかを取得する.
	public static bool IsOpenReview() {
		return sIsOpenReview;
	}

	// 広告を解除をしたかを設定する.
	public static void SetReleaseAd(bool iIs) {
		// The ad view is refreshed right away, so the stored value takes effect on the call
		// itself.
		sIsReleaseAd = iIs;
		// 広告を更新する.
		UpdateReleaseAd();
	}

	// 広告を解除をしたかを取得する.
	public static bool IsReleaseAd() {
		return sIsReleaseAd;
	}

	// 広告を更新する.
	public static void UpdateReleaseAd() {
		
		// The ad view is removed when full-screen ads are in use or ads have been released, and
		// created otherwise.
		if (Native.IsFullScreenAds() || sIsReleaseAd) {
			Native.TerminateAdView();
		} else {
			Native.InitializeAdView();
		}
	}
}

public enum ANIMAL_STATE
{
  NONE          = 0,
  IDLE          = 1,
  APPROACH      = 2,
  ACTION_000    = 3,
  VIEW_MODE     = 4,
}

public enum ACTION_TYPE
{
  NONE      = 0,
  STAY      = 1,
  APPROACH  = 2,
  SUPPORT   = 3,
}

/// <summary>
/// TITLE is pinned to 1 and the rest follow, so MENU is 2 and NEW_ANIMAL 7.
/// </summary>
public enum BGM
{
  NONE = 0,
  TITLE = 1,
  MENU,
  BATTLE,
  RESULT_WIN,
  RESULT_LOSE,
  BATTLE_PINCH,
  NEW_ANIMAL
}

public enum BonusType
{
  GEM = 0
}

public enum ENEMY_STATE
{
  NONE      = 0,
  APPROACH  = 1,
  CARRYING  = 2,
  DEATH     = 3,
  BLOW      = 4
}

public enum MOVE_TYPE
{
  NONE  = 0,
  WALK  = 1,
  FLY   = 2
}

/// <summary>
/// GameData builds save keys from these member names, as in CATEGORY_JUNGLE_IsNew, so renaming a
/// member leaves its saved flag unread.
/// </summary>
public enum ROUTE_CATEGORY
{
  WOODS = 0,
  SAVANNA,
  LAKE,
  JUNGLE,
  NONE,
}

public enum ProductType
{
  GEM         = 0,  //ジェムを購入（IAP）
  RELEASE_AD  = 1,  //リリース広告（広告）
}

/// <summary>
/// Values are implicit and consecutive from 0, so inserting a member shifts every later value.
/// </summary>
public enum SE
{
  NONE = 0,
  OPTION_SE_VOLUME_CHECK,
  ENEMY_GOAL,
  ENEMY_DETH,
  SLOT_IN,
  SLOT_OUT,
  ATTACK_HARINEZUMI,
  ATTACK_WANI,
  ATTACK_LION,
  ATTACK_FRAMINGO,
  ATTACK_CHEETAH,
  ATTACK_CHAMELEON,
  ATTACK_GIRAFFE,
  ATTACK_EAGLE,
  ATTACK_GORILLA,
  ATTACK_ELEPHANT,
  ATTACK_RHINOCEROS,
  ATTACK_SLOTH,
  ATTACK_GAZELLE,
  ATTACK_BEAR,
  ATTACK_HYENA,
  ATTACK_VULTURE,
  ATTACK_HIPPOPTAMUS,
  HIT_ROCK,
  UNIT_DEPLOY,
  BOOT_UPGRADE,
  UNIT_UPGRADE,
  COST_GET,
  BUTTON_YES,
  BUTTON_NO,
  PRESSED_START,
  BATTLE_START,
  ACTION_UP,    // 早送り 上げ
  ACTION_DOWN,  // 早送り 戻し
}

public enum QuakeType  
{
  RANDOM = 0,
  SINE  = 1
}

public interface UI_IBase
{
  void OnResolutionAdjustment( float iScaleX );
}

public delegate void EventHandler();

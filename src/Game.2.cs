/// <summary>
/// Explicit values are kept so stored or serialized numbers keep their meaning when entries are
/// added.
/// </summary>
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

public enum BGM
{
  NONE = 0,
  TITLE = 1,
  /// <summary>
  /// Entries after TITLE count up from 1, so inserting one in the middle shifts every later value.
  /// </summary>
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

public enum ROUTE_CATEGORY
{
  WOODS = 0,
  SAVANNA,
  LAKE,
  JUNGLE,
  /// <summary>
  /// NONE comes last, so the four route values run 0 to 3.
  /// </summary>
  NONE,
}

public enum ProductType
{
  GEM         = 0,  //ジェムを購入（IAP）
  RELEASE_AD  = 1,  //リリース広告（広告）
}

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

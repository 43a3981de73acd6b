/*
 * Settles a battle's outcome inside its constructor. On victory it marks the current stage clear,
 * grants the first-clear reward as gems, unlocks the stage's release animal, advances the latest
 * stage, unlocks hard mode when easy and normal have both become clear, and records the clear
 * rank. The getters report what happened. GetClearRank and CalcScore read the battle's live
 * energy, and Save writes the game data.
 */
using UnityEngine;

public class BattleResult {
  #region 変数
  bool mIsUnlockedStage;    // アンロックしたかどうか
  bool mIsUnlockedHardMode; // ハードモードをアンロックしたかどうか
  bool mIsVictory;          // 戦闘勝利したかどうか
  bool mIsReleaseAnimal;    // 動物が解放されたかどうか
  Animal mReleaseAnimal;    // 解放された動物

  int mAppleCount;    // 金貨の獲得数
  #endregion

  #region メソッド
  /// <summary>
  /// コンストラクタ
  /// 初期化処理
  /// 戦闘結果の処理
  /// </summary>
  public BattleResult(bool iIsVictory) {
    mIsVictory = iIsVictory;
    mIsUnlockedStage = false;
    mAppleCount = 0;
    mIsReleaseAnimal = false;
    mReleaseAnimal = null;
    mIsUnlockedHardMode = false;

    // The exchanger is shown only after a victory when IsReleaseAd is false.
    Game.SetShowExchenger(!Game.IsReleaseAd() && mIsVictory);

    // 現在のステージ取得
    Stage currentStage = BattleManager.GetStageController().GetStage();

    // 勝利していたら、解放動物設定を行う
    if(mIsVictory) {
      // クリアしているかどうか
      bool isAlreadyClear = Stages.GetStage(currentStage.ID, Stages.EASY).IsClear() && Stages.GetStage(currentStage.ID, Stages.NORMAL).IsClear();

      // 初回クリアなら報酬配布
      if(!currentStage.IsClear()) {
        currentStage.SetClear(true);
        // The reward is set only on the first clear. On repeat clears mAppleCount stays 0, so
        // Gem.AddCount adds nothing.
        SetAppleCount(currentStage.Reward);
      }

      // 動物解放
      Animal animal = Animals.GetReleaseAnimal(currentStage.ID, currentStage.Difficulty);
      if(animal != null && !animal.IsUnlocked()) {
        mIsReleaseAnimal = true;
        animal.SetUnlocked(true);
        mReleaseAnimal = animal;
      }

      Gem.AddCount(GetAppleCount());

      // 最新ステージを伸ばす
      if(currentStage.ID == Stages.GetLatestID() && Stages.AddLatestID(1) > 0) {
        // 解放成功
        SetUnlockedStage(true);
      }

      // ハードモードと一緒にクリアしたのなら、ハードモードをアンロックする
      if(!isAlreadyClear) {
        // Hard mode unlocks only when this victory completes the pair. For example, easy already
        // clear plus normal cleared now gives true.
        SetUnlockedHardMode(Stages.GetStage(currentStage.ID, Stages.EASY).IsClear() && Stages.GetStage(currentStage.ID, Stages.NORMAL).IsClear());
      }

      // スコアチェック
      currentStage.UpdateClearRank(GetClearRank());
    }
  }

  /// <summary>
  /// 勝利したかどうか
  /// </summary>
  public bool IsVictory() {
    return mIsVictory;
  }

  /// <summary>
  /// 解放したかどうか
  /// </summary>
  public bool IsReleaseAnimal() {
    return mIsReleaseAnimal;
  }

  /// <summary>
  /// 解放された動物
  /// </summary>
  public Animal GetReleaseAnimal() {
    return mReleaseAnimal;
  }

  /// <summary>
  /// アンロックしたかどうか
  /// </summary>
  public bool IsUnlockedStage() {
    return mIsUnlockedStage;
  }

  /// <summary>
  /// ハードモードをアンロックしたかどうか
  /// </summary>
  public bool IsUnlockedHardMode() {
    return mIsUnlockedHardMode;
  }

  /// <summary>
  /// 金貨の獲得数
  /// </summary>
  public int GetAppleCount() {
    return mAppleCount;
  }
  #endregion

  #region モジュールメソッド
  /// <summary>
  /// アンロックしたかどうかセット
  /// </summary>
  void SetUnlockedStage(bool iIs) {
    mIsUnlockedStage = iIs;
  }

  /// <summary>
  /// ハードモードをアンロックしたかどうかのセット
  /// </summary>
  void SetUnlockedHardMode(bool iIs) {
    mIsUnlockedHardMode = iIs;
  }

  /// <summary>
  /// 金貨の数をセット
  /// </summary>
  void SetAppleCount(int iCount) {
    mAppleCount = iCount;
  }

  /// <summary>
  /// Energy is compared against the stage thresholds from best to worst. With Gold 80, Silver 50,
  /// Bronze 20 and energy 60, the result is 2. A defeat always gives 0, and the thresholds come
  /// from Stages.GetCurrentStage.
  /// </summary>
  public int GetClearRank() {
    int energy = BattleManager.GetEnergy();
    Stage stage = Stages.GetCurrentStage();
    int rank = 0;

    // ランク付け
    if(IsVictory() && energy >= stage.Core_Gold) {
      rank = 3;
    }
    else if(IsVictory() && energy >= stage.Core_Silver) {
      rank = 2;
    }
    else if(IsVictory() && energy >= stage.Core_Bronze) {
      rank = 1;
    }
    else {
      rank = 0;
    }

    return rank;
  }

  /// <summary>
  /// スコア算出
  /// </summary>
  public int CalcScore() {
    // 負けてたらスコア0
    if(IsVictory()) {
      Stage stage = Stages.GetCurrentStage();
      // The score is energy × cost × InitialCost, truncated to int. For example, 40 × 3 × 2 gives
      // 240.
      int score = (int)(BattleManager.GetEnergy() * BattleManager.GetCost() * stage.InitialCost);
      return score;
    }
    return 0;
  }

  public void Save() {
    GameData.Save(true);
  }
  #endregion
}

/*===============================================
 * Description: 動物マスターデータ定義
 =================================================*/
using UnityEngine;

/// <summary>
/// 動物ゲームデータ
/// </summary>
[System.Serializable]
public class Animal : EL_IDMapValue<int>
{
    // 表すパラメーター

    /// <summary>
    /// ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 名前
    /// </summary>
    public Localize.String Name;

    /// <summary>
    /// 説明
    /// </summary>
    public Localize.String Description;

    /// <summary>
    /// 解放ステージ
    /// </summary>
    public int ReleaseStage;

    /// <summary>
    /// 解放に必要なりんご数量
    /// </summary>
    public int ReleaseAppleCount;

    /// <summary>
    /// 動物種族
    /// </summary>
    public int Type;

    /// <summary>
    /// レベルごとのパラメーター
    /// </summary>
    public Level[] Levels;

    /// <summary>
    /// 解放フラグ
    /// </summary>
    private bool mIsUnlocked;

    /// <summary>
    /// 新規解放フラグ
    /// </summary>
    private bool mIsNew;
    
    /// <summary>
    /// レベルごとのパラメーター
    /// </summary>
    [System.Serializable]
    public class Level
    {
        /// <summary>
        /// コスト
        /// </summary>
        public int Cost;

        /// <summary>
        /// 攻撃力
        /// </summary>
        public float Power;

        /// <summary>
        /// 攻撃力減衰率
        /// </summary>
        public float DecayRate;

        /// <summary>
        /// 攻撃間隔
        /// </summary>
        public float Interval;

        /// <summary>
        /// 攻撃判定エリアの時間
        /// </summary>
        public float DurationSeconds;

        /// <summary>
        /// 攻撃範囲
        /// </summary>
        public float AttackRange;

        /// <summary>
        /// 索敵範囲
        /// </summary>
        public float SearchRange;

        /// <summary>
        /// スロー割合
        /// </summary>
        public float SlowRate;

        /// <summary>
        /// スロー時間
        /// </summary>
        public float SlowSeconds;

        /// <summary>
        /// 売却返金額の割合
        /// </summary>
        public float CostRate;

        /// <summary>
        /// サポート時の効果量
        /// </summary>
        public float SupportValue;
    }

    /// <summary>
    /// ゲームデータID取得
    /// </summary>
    /// <returns>ゲームデータID</returns>
    public int GetID()
    {
        return ID;
    }

    /// <summary>
    /// レベルごとのパラメーター取得
    /// </summary>
    /// <param name="iLevel">レベル</param>
    /// <returns>レベルごとのパラメーター</returns>
    public Level GetLevelSet(int iLevel)
    {
        // Level numbers are 1-based while the array is 0-based, and the index is clamped, so level
        // 0 or below gives the first entry and anything above the array length gives the last. An
        // empty Levels array still throws here.
        return Levels[Mathf.Clamp(iLevel - 1, 0, GetLevelMax() - 1)];
    }

    /// <summary>
    /// レベル最大数取得
    /// </summary>
    /// <returns>レベルの最大値</returns>
    public int GetLevelMax()
    {
        return Levels.Length;
    }

    /// <summary>
    /// ユニットのリソース取得
    /// </summary>
    /// <returns>ユニットリソース</returns>
    public Transform GetUnitResource()
    {
        // The ID is zero-padded to three digits, so ID 7 loads "PlayerUnits/PlayerUnit_007". A
        // missing asset yields null rather than an exception.
        string aResourceName = string.Format("PlayerUnits/PlayerUnit_{0:000}", ID);
        return Resources.Load(aResourceName, typeof(Transform)) as Transform;
    }

    /// <summary>
    /// モデルのリソース取得
    /// </summary>
    /// <param name="iLevel">レベル</param>
    /// <returns>モデルリソース</returns>
    public Transform GetModelResource(int iLevel)
    {
        // ID is padded to three digits and level to two, so ID 7 at level 2 loads
        // "AnimalModels/AnimalModel_007_02". Callers must handle a null result.
        string aResourceName = string.Format("AnimalModels/AnimalModel_{0:000}_{1:00}", ID, iLevel);
        return Resources.Load(aResourceName, typeof(Transform)) as Transform;
    }

    /// <summary>
    /// 特別なユニットか
    /// </summary>
    /// <returns>特別な攻撃するかどうか</returns>
    public bool IsUnique()
    {
        // These five IDs are the ones treated as special; GetBattleIconID depends on this same
        // list.
        if (GetID() == 6 || GetID() == 15 || GetID() == 12 || GetID() == 5 || GetID() == 14)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// バトルアイコンID取得
    /// </summary>
    /// <returns>id</returns>
    public int GetBattleIconID()
    {
        return IsUnique() ? 2 : 1;
    }

    /// <summary>
    /// 解放フラグの設定
    /// </summary>
    /// <param name="iIs">解放するか</param>
    public void SetUnlocked(bool iIs)
    {
        mIsUnlocked = iIs;
    }

    /// <summary>
    /// 解放フラグの取得
    /// </summary>
    /// <returns>解放したかどうか</returns>
    public bool GetUnlocked()
    {
        return mIsUnlocked;
    }

    /// <summary>
    /// 解放しているか(デバック状態も)
    /// </summary>
    /// <returns>解放したかどうか</returns>
    public bool IsUnlocked()
    {
        // Unlike GetUnlocked, this also reports true when the debug unlock-all switch is on, so
        // gameplay checks should use this one.
        return mIsUnlocked || GameDebug.IsUnlockAll();
    }

    /// <summary>
    /// 新規解放フラグの設定
    /// </summary>
    /// <param name="iIs">新規解放か</param>
    public void SetNew(bool iIs)
    {
        mIsNew = iIs;
    }

    /// <summary>
    /// 前回解放したかどうか
    /// </summary>
    /// <returns>解放フラグ</returns>
    public bool IsNew()
    {
        return mIsNew;
    }
}

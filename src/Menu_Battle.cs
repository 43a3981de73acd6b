/*
 * Battle HUD menu. It ignores button presses during the tutorial lock, scene changes and pauses,
 * cycles the battle time scale, opens the pause menu, and refreshes the cost, wave and crystal
 * displays from BattleManager. The speed kept in mTimeScale is the one restored after the pause
 * menu closes. mIsPause blocks input from the moment a pause is requested until a few frames after
 * it ends.
 */
using System.Collections;
using UnityEngine;

public class Menu_Battle : GARRILIX_Menu
{
    public Transform[] TopLocators;
    public UI_AnimalSlots AnimalSlots;
    public UI_String Cost;
    public UI_String Wave;
    public UI_String Energy;            // ライフ
    public UI_WaveIcons WaveIcons;
    public UIButton DoubleIcon;         // アイコン２倍表示
    public UIButton QuadrupleIcon;      // アイコン４倍表示
    public UI_RushEffect UIRushEffect;
    public Transform EffectLocator;

    Menu_BattleOperation mOperationMenu = null;
    StageController mStageController = null;
    /// <summary>
    /// The speed chosen with the fast-forward button, kept apart so it can be written back to
    /// Time.timeScale after a pause.
    /// </summary>
    float mTimeScale;                   // タイムスケール
    /// <summary>
    /// Value from the previous UpdateStatus, compared with the new cost to decide whether to play
    /// the gain effect.
    /// </summary>
    int mCurrentCost;                   // 現在のコスト
    int mCurrentJewel;                  // 現在のクリスタル
    Transform mUICostGet;               // コスト増加エフェクト
    ParticleSystem mParticleCostGet;    // 増加エフェクトのパーティクル

    bool mIsPause = false;

    protected override void BringIn(GameObject iResumeObject)
    {
        base.BringIn(iResumeObject);

        mTimeScale = Game.BATTLE_TIME_SCALE;
        // Each icon shows only at its matching speed, so at base speed both are hidden.
        DoubleIcon.Hide(!(mTimeScale == 2.0f));
        QuadrupleIcon.Hide(!(mTimeScale == 4.0f));

        WaveIcons.SetUp();
        AnimalSlots.SetUp();
    }

    public override void OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        if (!TutorialManager.IsFinish() && TutorialManager.IsOperationDisabled()) {//チュートリアル用制御
            return;
        }
        if (SceneManager.IsChangeScene()) {//シーン遷移中
            return;
        }
        if (BattleManager.IsPause()) {//ポーズ中
            return;
        }
        if (!BattleManager.IsBattle()) {//戦闘中ではない
            return;
        }
        if (mIsPause) {//ポーズメニュー起動処理中
            return;
        }

        if (iButton.name == "Pause")
        {
            SoundManager.Play(SE.BUTTON_YES);
            BootPauseMenu();
        }
        else if (iButton.name == "FastForward")
        {
            // Cycles from base to 2 to 4 and back to base, so three presses return to normal
            // speed.
            if (mTimeScale == Game.BATTLE_TIME_SCALE)
            {
                mTimeScale = 2.0f;
            }
            else if (mTimeScale == 2.0f)
            {
                mTimeScale = 4.0f;
            }
            else
            {
                mTimeScale = Game.BATTLE_TIME_SCALE;
            }
            // Speeding up plays the up sound; returning to base plays the down one.
            SoundManager.Play(mTimeScale > Game.BATTLE_TIME_SCALE ? SE.ACTION_UP : SE.ACTION_DOWN);

            Time.timeScale = mTimeScale;
            DoubleIcon.Hide(!(mTimeScale == 2.0f));
            QuadrupleIcon.Hide(!(mTimeScale == 4.0f));
        }

        base.OnButtonPressed(iButton);
    }

    public void BootPauseMenu()
    {
        if (mIsPause) {
            return;
        }

        mIsPause = true;
        // mIsPause is set before the coroutine starts, so a second press is dropped by the checks
        // above.
        StartCoroutine(PauseProcess());
    }

    IEnumerator PauseProcess()
    {
        Menu_Pause aPauseMenu = UI_Manager.GetMenu<Menu_Pause>("Menu_Pause", true);
        UI_Manager.BootMenu(this.gameObject, "Menu_Pause");
        // The battle is paused only after the menu has booted, 0.1 seconds have passed and any
        // blind animation has ended.
        while (!aPauseMenu.IsBoot()) {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        while (IsBlindAnimation()) {
            yield return null;
        }

        BattleManager.Pause();
        while (aPauseMenu.IsBoot()) {
            yield return null;
        }

        BattleManager.Resume();
        // The time scale is left untouched while a scene change is underway.
        if (!SceneManager.IsChangeScene()) {
            Time.timeScale = mTimeScale;
        }
        // Input stays blocked for three more frames after resuming.
        yield return null;
        yield return null;
        yield return null;
        mIsPause = false;
    }

    public void UpdateStatus()
    {
        Vector3 aLocalPos = Vector3.zero;
        // Pins the top locators to the top edge of the base resolution, lowered by the ad height
        // plus 10 while ads show. For example, a height of 960 with a 100-unit ad gives 480 - 110
        // = 370.
        aLocalPos.y = UI_Manager.BASED_RESOLUTION.y * 0.5f - (Game.IsReleaseAd() ? 0.0f : UI_Manager.AD_VIEW_SIZE.y + 10.0f);
        foreach (Transform aLocator in TopLocators)
        {
            aLocalPos.x = aLocator.localPosition.x;
            aLocator.localPosition = aLocalPos;
        }

        //コスト表示
        int aCost = (int)BattleManager.GetCost();
        Cost.SetString(aCost.ToString());

        // The first gain only creates the effect. Later gains emit five particles per point
        // gained, so a cost going from 10 to 13 emits 15.
        if (mCurrentCost < aCost)
        {
            if (mUICostGet == null)
            {
                mUICostGet = UI_Manager.CreateUI<Transform>(EffectLocator, "UI_CostGet");
            }
            else
            {
                mParticleCostGet = mUICostGet.GetComponentInChildren<ParticleSystem>();
                mParticleCostGet.Emit((aCost - mCurrentCost) * 5);
            }
        }

        mCurrentCost = aCost;

        AnimalSlots.UpdateStatus(aCost);

        //ウェーブ回数表示
        if (mStageController == null)
        {
            mStageController = BattleManager.GetStageController();
        }
        // Shown as count and maximum joined by an underscore, for example 3_10.
        Wave.SetString(mStageController.GetWaveCount() + "_" + mStageController.GetWaveMax());

        #region クリスタル表示
        {
            //クリスタル減少
            int aVanishLife = mCurrentJewel - BattleManager.GetEnergy();

            // Any drop in crystals spawns a loss effect on the Energy label, destroyed after one
            // second; gains spawn nothing.
            if (aVanishLife > 0) {
                Transform aUIVanishLife = UI_Manager.CreateUI<Transform>(Energy.transform, "UI_LifeVanish");
                GameObject.Destroy(aUIVanishLife.gameObject, 1.0f);
            }

            mCurrentJewel = BattleManager.GetEnergy();
            Energy.SetString(mCurrentJewel.ToString());
        }
        #endregion
    }
}

/*
 * Context menu for one animal in battle. In deploy mode it offers placing the chosen animal at
 * level 1; otherwise it offers upgrading or selling an already placed animal held by an
 * AnimalController. The caller sets the mode and passes the Animal or the AnimalController through
 * UpdateStatus, which refreshes buttons and prices. Update repeats that refresh whenever the
 * battle cost changes. Presses go to the scene's AnimalTransporter, and Terminate hides the map
 * grids and clears the held animal and mode.
 */
using UnityEngine;

public class Menu_BattleOperation : GARRILIX_Menu
{
    private const string BATTLE_MENU = "Menu_Battle";
    public UI_String DeployCost;    // 配置幾ら
    public UI_String UpgradeCost;   // 強化幾ら
    public UI_String SellCost;      // 売却幾ら

    public UIButton Deploy;
    public UIButton Upgrade;
    public UIButton Sell;

    bool mIsDeployMode;
    AnimalController mAnimalController;

    Animal mAnimal;

    /// <summary>
    /// Last cost seen by Update; any difference from BattleManager.GetCost triggers a button
    /// refresh.
    /// </summary>
    float mCost;

    protected override void BringIn(GameObject iResumeObject)
    {
        base.BringIn(iResumeObject);

        SoundManager.Play(SE.BOOT_UPGRADE);
    }

    void UpdateRestriction(GameObject iTarget)
    {
        UI_FunctionalRestriction[] aRestrictions = iTarget.GetComponentsInChildren<UI_FunctionalRestriction>();
        foreach (var aRestriction in aRestrictions) {
            aRestriction.UpdateRestriction();
        }
    }

    /// <summary>
    /// In deploy mode this returns the animal set through UpdateStatus(Animal). Otherwise it
    /// returns the controller's animal, or null when there is no controller.
    /// </summary>
    public Animal GetCurrentAnimal()
    {
        if (mIsDeployMode)
        {
            return mAnimal;
        }

        if (mAnimalController != null)
        {
            return mAnimalController.GetAnimal();
        }
        return null;
    }

    public int GetNextLevel()
    {
        if (mIsDeployMode)
        {
            return 1;
        }
        // Outside deploy mode a controller is required, and the result is not clamped to the
        // animal's maximum level here.
        return mAnimalController.GetLevel() + 1;
    }

    public void SetDeployMode(bool iIsDeploy)
    {
        mIsDeployMode = iIsDeploy;
    }

    public bool IsDeployMode()
    {
        return mIsDeployMode;
    }

    /// <summary>
    /// Overload for a placed animal. The Animal overload keeps the previous controller, so it fits
    /// deploy mode.
    /// </summary>
    public void UpdateStatus(AnimalController iAnimal)
    {
        mAnimalController = iAnimal;
        mAnimal = mAnimalController.GetAnimal();
        UpdateButtonStatus();
    }

    public void UpdateStatus(Animal iAnimal)
    {
        mAnimal = iAnimal;
        UpdateButtonStatus();
    }

    public override void OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        if (SceneManager.IsChangeScene()) {//シーン遷移中
            return;
        }
        if (!BattleManager.IsBattle()) {//戦闘時以外
            return;
        }

        if (iButton.name == "Deploy")
        {
            AnimalTransporter aTransporter = GameObject.FindGameObjectWithTag("AnimalTransporter").GetComponent<AnimalTransporter>();
            if (aTransporter != null)
            {
                // Deploys at level 1, and the menu closes only when the transporter returns a
                // controller.
                mAnimalController = aTransporter.Deploy(mAnimal, 1);
                if (mAnimalController != null)
                {
                    Terminate();
                }
            }
        }
        else if (iButton.name == "Upgrade")
        {
            AnimalTransporter aTransporter = GameObject.FindGameObjectWithTag("AnimalTransporter").GetComponent<AnimalTransporter>();
            if (aTransporter.Upgrade(mAnimalController))
            {
                // A successful upgrade closes the menu once level 3 is reached. The early return
                // skips the base handler for Upgrade.
                if (mAnimalController.GetLevel() >= 3)
                {
                    Terminate();
                }
            }
            return;
        }
        else if (iButton.name == "Sell")
        {
            AnimalTransporter aTransporter = GameObject.FindGameObjectWithTag("AnimalTransporter").GetComponent<AnimalTransporter>();
            if (aTransporter.Sell(mAnimalController)) {
                Terminate();
            }
        }
        else if (iButton.name == "Back")
        {
            Terminate();
        }

        base.OnButtonPressed(iButton);
    }

    void Update()
    {
        if (!this.enabled) {//コンポーネントが無効
            return;
        }
        if (!base.IsBoot()) {//起動していない
            return;
        }

        // Polling the cost keeps the affordability colours current while the menu stays open.
        if (mCost != BattleManager.GetCost()) {//コストが変化したら更新
            mCost = BattleManager.GetCost();
            mAnimal = GetCurrentAnimal();
            UpdateButtonStatus();
        }
    }

    public override void Terminate()
    {
        // Hiding the grids here clears placement highlights on every close path, including Deploy,
        // Sell and Back.
        BattleManager.GetMapManager().SetVisibleGrids(false);
        mAnimalController = null;
        mAnimal = null;
        mIsDeployMode = false;
        base.Terminate();
    }

    private void UpdateButtonStatus()
    {
        // Nothing is drawn until an animal has been supplied.
        if (mAnimal == null) {
            return;
        }

        int aLevel = 0;
        int aNextLevel = 1;
        bool aIsLevelLimit = false;
        if (!mIsDeployMode)
        {
            aLevel = mAnimalController.GetLevel();
            aNextLevel = aLevel + 1;
            // The next level is clamped to the maximum so GetLevelSet stays in range. For example,
            // level 3 with maximum 3 gives next level 4, which sets the limit flag, hides Upgrade
            // and prices from level 3's set.
            aIsLevelLimit = aNextLevel > mAnimal.GetLevelMax();
            aNextLevel = Mathf.Min(aNextLevel, mAnimal.GetLevelMax());

            BattleManager.GetMapManager().SetVisibleGrids(false);
        }

        //ボタンの表示非表示判定
        Deploy.Hide(!mIsDeployMode);
        Upgrade.Hide(mIsDeployMode || aIsLevelLimit);
        Sell.Hide(mIsDeployMode);

        //ボタンに表示しているコスト
        if (mIsDeployMode)
        {
            DeployCost.SetString(mAnimal.GetLevelSet(1).Cost.ToString());
            // An unaffordable action is drawn at half the grey intensity.
            Deploy.SetColor(mAnimal.GetLevelSet(1).Cost > BattleManager.GetCost() ? Color.gray * 0.5f : Color.gray);
            UpgradeCost.SetString(string.Empty);
            SellCost.SetString(string.Empty);
        }
        else
        {
            DeployCost.SetString(string.Empty);
            int aUpgradeCost = mAnimal.GetLevelSet(aNextLevel).Cost;
            string aCost = !aIsLevelLimit ? aUpgradeCost.ToString() : string.Empty;
            UpgradeCost.SetString(aCost);
            Upgrade.SetColor(aUpgradeCost > BattleManager.GetCost() ? Color.gray * 0.5f : Color.gray);
            if (!TutorialManager.IsFinish()) {//チュートリアル中
                SellCost.SetString(string.Empty);
            } else {
                // The sell price is half the current level's cost, truncated, so a cost of 75
                // gives 37.
                SellCost.SetString(((int)(mAnimal.GetLevelSet(aLevel).Cost * 0.5f)).ToString());
            }
        }

        // SendMessage reaches every component on the button object that defines UpdateRestriction,
        // and by default logs an error if none does.
        if (!TutorialManager.IsFinish()) {
            //ボタンの色の更新
            Sell.gameObject.SendMessage("UpdateRestriction");
            Upgrade.gameObject.SendMessage("UpdateRestriction");
        }
    }
}

/*
 * Shows the stages of the current route category as a scroll list and handles the buttons around
 * it. Boot moves the slide-in panels off their home positions. BringIn rebuilds the list through
 * SetUp, slides the panels in with Coroutine_FadeIn, and may show a review request once. SetUp
 * creates one list item per stage in the category's ID range, then UpdateStageList fills those
 * items in the same order and turns the paging list to the last unlocked stage. mIsBootStorMenu
 * and mIsTerminate block input while the store is open or the menu is leaving, and OnDismissFinish
 * and OnDialogFinish clear state when child menus and dialogs close.
 */
using System.Collections;
using UnityEngine;

public class Menu_StageSelectDetail : GARRILIX_Menu
{
    public UI_ScrollList StageScrollList;
    public Transform Back;
    public Transform GategoryLocator;
    public GameObject FadeOut_Up;
    public GameObject[] FadeOut_Right;
    public GameObject[] FadeOut_Left;
    public GameObject[] FadeOut_Down;

    private Transform mUICategory;
    private bool mIsOpenReview;
    private bool mIsBootStorMenu;
    private bool mIsTerminate;

    public override void Boot(GameObject iResumeObject)
    {
        base.Boot(iResumeObject);

        mIsOpenReview = false;
        mIsBootStorMenu = false;

        // Each panel is shifted in local space by the same distances FadeOut uses, so the first
        // FadeIn tween brings it back to its local origin.
        FadeOut_Up.transform.localPosition = Vector3.up * 100.0f;
        foreach (GameObject aObj in FadeOut_Right)
        {
            aObj.transform.localPosition = Vector3.right * 200.0f;
        }
        foreach (GameObject aObj in FadeOut_Down)
        {
            aObj.transform.localPosition = Vector3.down * 500.0f;
        }
        foreach (GameObject aObj in FadeOut_Left)
        {
            aObj.transform.localPosition = Vector3.left * 200.0f;
        }
    }

    protected override void BringIn(GameObject iResumeObject)
    {
        base.BringIn(iResumeObject);

        SetUp();
        StartCoroutine(Coroutine_FadeIn());

        // The review dialog appears only when the latest stage ID is exactly 4 and the game-wide
        // review flag is still unset; setting the flag here keeps it from appearing again.
        if (!Game.IsOpenReview() && Stages.GetLatestID() == 4)
        {
            mIsOpenReview = true;
            Game.SetOpenReview(true);
            UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("RequestReview"));
        }

        // Cleared after the menu comes back so the Back press that set it no longer blocks input.
        mIsTerminate = false;
    }

    /// <summary>
    /// The guards run in order and any one of them swallows the press: tutorial lock, scene change,
    /// open store, leaving menu.
    /// </summary>
    public override void OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        // チュートリアル中の場合は、無効にする
        if (!TutorialManager.IsFinish() && TutorialManager.IsOperationDisabled())
        {
            return;
        }

        // 画面遷移中の場合は、メニューボタンを無効にする
        if (SceneManager.IsChangeScene())
        {
            return;
        }

        if (mIsBootStorMenu)
        {
            return;
        }

        if (mIsTerminate)
        {
            return;
        }

        // Stage items carry a button group named "UI_StageSelect", a name SetUp assigns; the
        // pressed difficulty button is read back as the group's caller.
        GARRILIX_ButtonGroup aButtonGroup = iButton.GetComponent<GARRILIX_ButtonGroup>();

        if (aButtonGroup != null && aButtonGroup.name == "UI_StageSelect")
        {
            // レベル選択
            Stage aStage = aButtonGroup.GetComponent<GARRILIX_ButtonAction>().GetParameter<Stage>();

            if (aStage != null && aStage.IsUnlocked())
            {
                GARRILIX_ButtonAction aCaller = aButtonGroup.GetCaller();
                // The current stage ID changes even when the caller is not Easy, Nomal or Hard; in
                // that case handling falls through to the name checks below and then to the base
                // class.
                Stages.SetCurrentID(aStage.ID);

                if (aCaller.name == "Easy")
                {
                    aStage.SetNew(false); // new 表示解除
                    Stages.SetCurrentDifficulty(Stages.EASY);
                    SceneManager.RequestScene(Game.Scene.UNIT_SELECT, false);
                    return;
                }
                else if (aCaller.name == "Nomal")
                {
                    aStage.SetNew(false); // new 表示解除
                    Stages.SetCurrentDifficulty(Stages.NORMAL);
                    SceneManager.RequestScene(Game.Scene.UNIT_SELECT, false);
                    return;
                }
                else if (aCaller.name == "Hard")
                {
                    aStage.SetNew(false); // new 表示解除
                    Stages.SetCurrentDifficulty(Stages.HARD);
                    SceneManager.RequestScene(Game.Scene.UNIT_SELECT, false);
                    return;
                }
            }
        }

        if (iButton.name == "Book")
        {
            SceneManager.RequestScene(Game.Scene.BOOK, false);
            return;
        }
        else if (iButton.name == "Store")
        {
            // Stays set until OnDismissFinish sees Menu_Store close, so every button here is
            // ignored while the store is open, and the scroll list is disabled behind it.
            mIsBootStorMenu = true;
            StageScrollList.enabled = false;
            UI_Manager.BootMenu(gameObject, "Menu_Store");
            return;
        }
        else if (iButton.name == "Back")
        {
            // Set before the 0.3 s slide-out starts, so presses during the exit are dropped; the
            // category is reset to NONE on leaving.
            mIsTerminate = true;
            Stages.SetCurrentCategory(ROUTE_CATEGORY.NONE);
            StartCoroutine(Coroutine_Terminate());
            SoundManager.Play(SE.BUTTON_NO);
            return;
        }

        base.OnButtonPressed(iButton);
    }

    public void FadeOut()
    {
        // 上
        ToOutPosition(FadeOut_Up, Vector3.up, 100.0f);
        // 右
        foreach (GameObject aObj in FadeOut_Right)
        {
            ToOutPosition(aObj, Vector3.right, 200.0f);
        }
        // 下
        foreach (GameObject aObj in FadeOut_Down)
        {
            ToOutPosition(aObj, Vector3.down, 500.0f);
        }
        // 左
        foreach (GameObject aObj in FadeOut_Left)
        {
            ToOutPosition(aObj, Vector3.left, 200.0f);
        }
    }

    public void FadeIn()
    {
        ToHomePosition(FadeOut_Up);
        foreach (GameObject aObj in FadeOut_Right)
        {
            ToHomePosition(aObj);
        }
        foreach (GameObject aObj in FadeOut_Down)
        {
            ToHomePosition(aObj);
        }
        foreach (GameObject aObj in FadeOut_Left)
        {
            ToHomePosition(aObj);
        }
    }

    /// <summary>
    /// The target is the object's current world position plus the offset, for example (0,0,0) with
    /// right and 200 gives (200,0,0), so each call moves it a further step from wherever it is,
    /// over 0.3 s.
    /// </summary>
    public void ToOutPosition(GameObject iTarget, Vector3 iDirection, float iDistanse)
    {
        Vector3 aOutPosition = iTarget.transform.position + iDirection * iDistanse;

        Hashtable aHash = new Hashtable();
        aHash["time"] = 0.3f;
        aHash["islocal"] = false;
        aHash["easetype"] = iTween.EaseType.linear;
        aHash["position"] = aOutPosition;
        iTween.MoveTo(iTarget, aHash);
    }

    /// <summary>
    /// Home is always the parent's local origin, whatever position the object was sent out to.
    /// </summary>
    public void ToHomePosition(GameObject iTarget)
    {
        Hashtable aHash = new Hashtable();
        aHash["time"] = 0.3f;
        aHash["islocal"] = true;
        aHash["easetype"] = iTween.EaseType.linear;
        aHash["position"] = Vector3.zero;
        iTween.MoveTo(iTarget, aHash);
    }

    private IEnumerator Coroutine_FadeIn()
    {
        FadeOut();
        // The 0.3 s waits match the tween time, so each slide finishes before the next one starts.
        yield return new WaitForSeconds(0.3f);
        FadeIn();

        yield return new WaitForSeconds(0.3f);
    }

    private IEnumerator Coroutine_Terminate()
    {
        FadeOut();
        yield return new WaitForSeconds(0.3f);
        // Terminate runs only after the panels have finished sliding out.
        Terminate();
    }

    protected override void OnDismissFinish(GARRILIX_Menu iMenu)
    {
        base.OnDismissFinish(iMenu);

        if (iMenu.name == "Menu_LevelSelect")
        {
            StageScrollList.enabled = true;
            StageScrollList.SetRenderArrows(true);

            Back.localPosition += Vector3.forward * 100.0f;
        }
        else if (mIsBootStorMenu && iMenu.name == "Menu_Store")
        {
            StageScrollList.enabled = true;
            mIsBootStorMenu = false;
        }
    }

    /// <summary>
    /// Only the review dialog from BringIn is handled here; the flag is cleared before the result
    /// is read, so any answer ends it and only OK opens the store reviews.
    /// </summary>
    private void OnDialogFinish(GARRILIX_Dialog iDialog)
    {
        if (mIsOpenReview)
        {
            mIsOpenReview = false;

            if (iDialog.GetResult() == GARRILIX_DialogResult.OK)
            {
                Native.OpenReviews();
            }
        }
    }

    /// <summary>
    /// Categories map to stage IDs WOODS 1–10, SAVANNA 11–20, LAKE 21–30 and JUNGLE 31–40; any
    /// other category leaves the range at 0 to 0.
    /// </summary>
    public void UpdateStageList()
    {
        ROUTE_CATEGORY aCategory = Stages.GetCurrentCategory();

        int aMinID = 0;
        int aMaxID = 0;

        if (aCategory == ROUTE_CATEGORY.WOODS)
        {
            aMinID = 1;
            aMaxID = 10;
        }
        if (aCategory == ROUTE_CATEGORY.SAVANNA)
        {
            aMinID = 11;
            aMaxID = 20;
        }
        if (aCategory == ROUTE_CATEGORY.LAKE)
        {
            aMinID = 21;
            aMaxID = 30;
        }
        if (aCategory == ROUTE_CATEGORY.JUNGLE)
        {
            aMinID = 31;
            aMaxID = 40;
        }

        int aIndex = 0;
        int aUnlockedCount = 0;
        // The normal-difficulty table is walked in the same order SetUp added the items, so aIndex
        // lines up with each created item.
        foreach (Stage aInfo in Stages.GetStages(Stages.NORMAL).Values)
        {
            if ((aMinID > aInfo.ID) || (aInfo.ID > aMaxID))
            {

                continue;
            }

            UI_StageSelect aItem = StageScrollList.GetItem(aIndex).GetComponent<UI_StageSelect>();
            aItem.SetUp(aInfo);

            aIndex++;

            if (aInfo.IsUnlocked())
            {
                aUnlockedCount++;
            }
        }

        UI_PagingList aPagingList = StageScrollList.GetComponent<UI_PagingList>();
        // The page is zero-based, so with 3 unlocked stages page 2 is shown, and with none
        // unlocked the value passed is -1.
        aPagingList.SetCurrentPage(aUnlockedCount - 1);
    }

    private void SetUp()
    {
        StageScrollList.ClearItems(true);

        // チャプターで分ける
        ROUTE_CATEGORY aCategory = Stages.GetCurrentCategory();

        // カテゴリー名UIを作成
        if (mUICategory != null)
        {
            // The old category label is destroyed first so repeated BringIn calls do not stack
            // labels under the locator.
            GameObject.Destroy(mUICategory.gameObject);
        }

        // The prefab path comes from the enum name, so WOODS loads
        // "CategoryNames/UI_Category_WOODS".
        string aSubPath = string.Format("CategoryNames/UI_Category_{0}", aCategory);
        mUICategory = UI_Manager.CreateUI<Transform>(GategoryLocator, aSubPath);


        int aMinID = 0;
        int aMaxID = 0;

        if (aCategory == ROUTE_CATEGORY.WOODS)
        {
            aMinID = 1;
            aMaxID = 10;
        }
        if (aCategory == ROUTE_CATEGORY.SAVANNA)
        {
            aMinID = 11;
            aMaxID = 20;
        }
        if (aCategory == ROUTE_CATEGORY.LAKE)
        {
            aMinID = 21;
            aMaxID = 30;
        }
        if (aCategory == ROUTE_CATEGORY.JUNGLE)
        {
            aMinID = 31;
            aMaxID = 40;
        }

        int aIndex = 0;
        int aUnlockedCount = 0;
        foreach (Stage aInfo in Stages.GetStages(Stages.NORMAL).Values)
        {
            if ((aMinID > aInfo.ID) || (aInfo.ID > aMaxID))
            {
                continue;
            }

            UI_StageSelect aUI = UI_Manager.CreateUI<UI_StageSelect>("UI_StageSelect");
            aUI.SetUp(aInfo);
            // OnButtonPressed finds stage buttons by this exact name.
            aUI.gameObject.name = "UI_StageSelect";

            StageScrollList.AddItem(aUI.GetComponent<UI_ScrollListItem>());

            aIndex++;

            if (aInfo.IsUnlocked())
            {
                aUnlockedCount++;
            }
        }
        // Called after every item has been added so GetItem finds an item for each index it
        // reaches.
        UpdateStageList();
    }
}

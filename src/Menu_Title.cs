/*
 * Runs the title screen: an intro camera sequence, a white-out, the logo, and then either the
 * start button or, for a player who has not finished the tutorial, the language menu and a
 * tutorial question. Boot hides the start button and slides the panels out, and BringIn starts
 * CreateTitleLogo, which drives the whole sequence. OnButtonPressed ignores input until the start
 * button is visible and no daily bonus menu is open. Child menus slide the panels out, and
 * OnDismissFinish slides them back. mIsTutorialQuestion links the coroutine to OnDialogFinish: the
 * coroutine waits until the dialog handler clears it.
 */
using System.Collections;
using UnityEngine;

public class Menu_Title : GARRILIX_Menu
{
    public UIButton StartButton;
    public UI_ButtonStateAnimation StartButtonAnimation;

    public GameObject FadeOut_Up;
    public GameObject[] FadeOut_Right;
    public GameObject[] FadeOut_Left;
    public GameObject[] FadeOut_Down;

    public Transform TitleLogoLocator;

    public GARRILIX_Tween_Blind Blind;

    private bool mIsBootDailyBonus;
    private bool mIsTutorialQuestion;
    private bool mIsBootTutorial;

    private Transform mUITitleLogo;

    public override void Boot(GameObject iResumeObject)
    {
        base.Boot(iResumeObject);
        StartButton.Hide(true);
        FadeOut();
    }

    protected override void BringIn(GameObject iResumeObject)
    {
        base.BringIn(iResumeObject);

        StartCoroutine(CreateTitleLogo());
    }

    public override void OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        // 画面遷移中の場合は、メニューボタンを無効にする
        if (SceneManager.IsChangeScene())
        {
            return;
        }

        if (!base.IsEnable())
        {
            return;
        }

        // The start button stays hidden until the intro coroutine finishes, so this guard blocks
        // every button during the intro.
        if (StartButton.IsHidden())
        {
            return;
        }

        if (mIsBootDailyBonus)
        {
            return;
        }

        if (iButton.name == "Start")
        {
            SceneManager.RequestScene(Game.Scene.STAGE_SELECT, false);
        }
        else if (iButton.name == "Store")
        {
            UI_Manager.BootMenu(gameObject, "Menu_Store");
            FadeOut();
        }
        else if (iButton.name == "Book")
        {
            SceneManager.RequestScene(Game.Scene.BOOK, false);
            // Book is the only named button that is also passed to the base class.
            base.OnButtonPressed(iButton);
        }
        else if (iButton.name == "Option")
        {
            UI_Manager.BootChildMenu(this, "Menu_Option");
            FadeOut();
        }
        else if (iButton.name == "Help")
        {
            UI_Manager.BootChildMenu(this, "Menu_Help");
            SoundManager.Play(SE.BUTTON_YES);
            FadeOut();
        }
        else if (iButton.name == "Credit")
        {
            UI_Manager.BootChildMenu(this, "Menu_Credits");
            FadeOut();
        }
        else
        {
            base.OnButtonPressed(iButton);
        }
    }

    public void FadeOut()
    {
        // 上
        ToOutPosition(FadeOut_Up, Vector3.up, 600.0f);
        // 右
        foreach (GameObject aObj in FadeOut_Right)
        {
            ToOutPosition(aObj, Vector3.right, 200.0f);
        }
        // 下
        foreach (GameObject aObj in FadeOut_Down)
        {
            ToOutPosition(aObj, Vector3.down, 300.0f);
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

    public void ToOutPosition(GameObject iTarget, Vector3 iDirection, float iDistanse)
    {
        Vector3 aOutPosition = iTarget.transform.position + iDirection * iDistanse;

        Hashtable aHash = new Hashtable();
        aHash["time"] = 0.5f;
        aHash["islocal"] = false;
        aHash["easetype"] = iTween.EaseType.linear;
        aHash["position"] = aOutPosition;
        iTween.MoveTo(iTarget, aHash);
    }

    public void ToHomePosition(GameObject iTarget)
    {
        Hashtable aHash = new Hashtable();
        aHash["time"] = 0.5f;
        aHash["islocal"] = true;
        aHash["easetype"] = iTween.EaseType.linear;
        aHash["position"] = Vector3.zero;
        iTween.MoveTo(iTarget, aHash);
    }

    protected override void OnDismissFinish(GARRILIX_Menu iMenu)
    {
        // Cleared before anything else, so dismissing any menu, including the daily bonus,
        // re-enables input, and every dismiss slides the panels back in.
        mIsBootDailyBonus = false;

        base.OnDismissFinish(iMenu);

        FadeIn();
    }

    private void OnDialogFinish(GARRILIX_Dialog iDialog)
    {
        if (mIsTutorialQuestion)
        {
            // OK starts the tutorial and sets mIsBootTutorial so the coroutine keeps the start
            // button hidden; any other answer marks the tutorial as finished. Clearing
            // mIsTutorialQuestion releases the wait loop in CreateTitleLogo.
            if (iDialog.GetResult() == GARRILIX_DialogResult.OK)
            {
                mIsBootTutorial = true;
                FadeOut();
                TutorialManager.Boot();
            }
            else
            {
                TutorialManager.SetFinish(true);
            }
            mIsTutorialQuestion = false;
        }
    }

    private IEnumerator CreateTitleLogo()
    {
        Transform aTitleMovieMap = null;
        Transform aTitleMovieCamera = null;
        // Coming back from the BOOK scene skips the map, camera animation and white-out entirely.
        if (SceneManager.GetPreviousScene() != Game.Scene.BOOK)
        {
            // マップ生成
            Transform aResource_Map = (Transform)Resources.Load("TitleMovie/Map", typeof(Transform));
            aTitleMovieMap = (Transform)Instantiate(aResource_Map, Vector3.zero, Quaternion.identity);
            aResource_Map = null;

            // カメラオブジェクトを取得
            aTitleMovieCamera = GameObject.FindWithTag("Camera_Title").transform;
        }

        // All panels are sent out, then FadeOut_Up is sent home; the 0.8 s wait is longer than the
        // 0.5 s tweens.
        FadeOut();
        ToHomePosition(FadeOut_Up);
        yield return new WaitForSeconds(0.8f);

        Transform aUIWhiteOut = null;
        Animation aWhiteOutAnim = null;
        // スカイドアにかけての移動アニメーション
        if (SceneManager.GetPreviousScene() != Game.Scene.BOOK)
        {
            Animation aAnimation = aTitleMovieCamera.GetComponentInChildren<Animation>();
            // The camera blends into the clip named "Animation" over 1 s, and the loop polls each
            // frame until it stops.
            aAnimation.CrossFade("Animation", 1.0f);

            // ロゴが表示され終わるまで待つ
            while (aAnimation.isPlaying)
            {
                yield return null;
            }

            // フェードアウト
            aUIWhiteOut = UI_Manager.CreateUI<Transform>("UI_WhiteOut");
            aWhiteOutAnim = aUIWhiteOut.GetComponent<Animation>();

            aWhiteOutAnim.Play();

            while (aWhiteOutAnim.isPlaying)
            {
                yield return null;
            }
        }

        // The intro map and camera are removed while the screen is fully white.
        if (aTitleMovieMap != null)
        {
            Destroy(aTitleMovieMap.gameObject);
        }
        if (aTitleMovieCamera != null)
        {
            Destroy(aTitleMovieCamera.gameObject);
        }

        if (aUIWhiteOut != null)
        {
            // Kept until the reverse fade below has played.
            Destroy(aUIWhiteOut.gameObject, aWhiteOutAnim["UI_WhiteOut"].length);
        }

        if (SceneManager.GetPreviousScene() != Game.Scene.BOOK)
        {
            // フェードアウト中にカメラの制御を開始する
            GameObject aCameraControllerObject = GameObject.FindWithTag("CameraController");
            Camera aCamera = aCameraControllerObject.GetComponentInChildren<Camera>();
            // The controller camera is enabled before the white-out reverses, so it is what
            // appears as the white fades.
            aCamera.enabled = true;

            aWhiteOutAnim.Play();
            // The same white-out clip is replayed from its end at speed -1, fading back out of
            // white in the clip's length.
            aWhiteOutAnim["UI_WhiteOut"].time = aWhiteOutAnim["UI_WhiteOut"].length;
            aWhiteOutAnim["UI_WhiteOut"].speed = -1.0f;

            yield return new WaitForSeconds(0.5f);
        }

        // ロゴの爆発エフェクト
        if (mUITitleLogo == null)
        {
            mUITitleLogo = UI_Manager.CreateUI<Transform>(TitleLogoLocator, "UI_Title");
            yield return new WaitForSeconds(1.5f);
        }

        // チュートリアル
        if (TutorialManager.IsFinish())
        {
            FadeIn();
            yield return new WaitForSeconds(0.5f);
            StartButton.Hide(false);
            StartButtonAnimation.OnAppear();

            // While this is true, button presses are ignored until a dismissed menu clears it in
            // OnDismissFinish.
            mIsBootDailyBonus = DailyBonuses.BootDailyBonusMenu(gameObject);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
            // The menu is fetched before it is booted so its IsBoot state can be polled until the
            // player closes it.
            Menu_Language aMenuLanguage = UI_Manager.GetMenu<Menu_Language>("Menu_Language", true);
            UI_Manager.BootMenu(gameObject, "Menu_Language");

            while (aMenuLanguage.IsBoot())
            {
                yield return null;
            }

            yield return new WaitForSeconds(1.0f);

            mIsTutorialQuestion = true;
            mIsBootTutorial = false;
            UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Tutorial_Question"));

            // Waits one frame, then for the dialog to close, then for OnDialogFinish to clear
            // mIsTutorialQuestion, before checking the answer.
            yield return null;
            while (UI_Manager.IsBootCommonDialog())
            {
                yield return null;
            }
            while (mIsTutorialQuestion)
            {
                yield return null;
            }
            yield return null;

            // When the tutorial was started, the panels stay out and the start button stays
            // hidden.
            if (!mIsBootTutorial)
            {
                FadeIn();
                yield return new WaitForSeconds(0.5f);
                StartButton.Hide(false);
                StartButtonAnimation.OnAppear();
            }
        }
    }
}

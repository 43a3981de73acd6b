/*
 * Animal book menu. Tapping an animal model on the ANIMAL_BOOK layer opens Menu_BookDetail for
 * that animal, and touches and the Back button are ignored while the detail is open. Opening the
 * detail disables the camera controller and flick rotation, pauses the scene root by broadcast and
 * stops the arrow tweens. OnDismissFinish undoes each of these when the detail closes.
 */
using UnityEngine;

public class Menu_Book : GARRILIX_Menu
{
    public SpriteText Information_Top;
    public SpriteText Information_TopSub;
    public UI_Tween_Blinking Arrow_Left;
    public UI_Tween_Blinking Arrow_Right;

    Animation mBookAnimation;
    Menu_BookDetail mBookDetail;

    /// <summary>
    /// Texts come from GameStrings keys, and the arrows start blinking again on every boot.
    /// </summary>
    public override void Boot(GameObject iResumeObject)
    {
        base.Boot(iResumeObject);

        Information_Top.Text = GameStrings.GetString("Book_Information1");
        Information_TopSub.Text = GameStrings.GetString("Book_Information2");

        Arrow_Left.Execute();
        Arrow_Right.Execute();
    }

    protected override void BringIn(GameObject iResumeObject)
    {
        base.BringIn(iResumeObject);
    }

    public override void OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        if (SceneManager.IsChangeScene()) {
            return;
        }

        if (iButton.name == "Back") {
            // Back leaves for the previous scene only when no detail is open; the base handler
            // runs in both cases.
            if (!(mBookDetail != null && mBookDetail.IsBoot())) {
                SceneManager.RequestScene(SceneManager.GetPreviousScene(), false);
                SoundManager.Play(SE.BUTTON_NO);
            }
        }

        base.OnButtonPressed(iButton);
    }

    void Update()
    {
        if (SceneManager.IsChangeScene()) {
            return;
        }

        if (mBookDetail != null && mBookDetail.IsBoot()) {
            return;
        }

        EL_InputManager.Touch aTouch = new EL_InputManager.Touch();
        // Acts when a touch ends, casting a ray from the main camera that hits only ANIMAL_BOOK
        // colliders, at any distance.
        if (EL_InputManager.GetTouch(out aTouch) && aTouch.phase == TouchPhase.Ended)
        {
            Ray aRay = Camera.main.ScreenPointToRay(aTouch.position);
            LayerMask aMask = Game.GetLayerMask(new Game.Layer[] {
                Game.Layer.ANIMAL_BOOK
            });

            RaycastHit aHit;
            if (Physics.Raycast(aRay, out aHit, Mathf.Infinity, aMask))
            {
                Animal_Book aBook = aHit.transform.GetComponent<Animal_Book>();

                // Hits without an Animal_Book component, or with an unknown animal ID, are
                // ignored.
                if (aBook == null)
                {
                    return;
                }

                Animal aAnimal = Animals.GetAnimal(aBook.AnimalID);
                if (aAnimal == null)
                {
                    return;
                }

                //図鑑の演出に入る
                GameObject aCameraObject = GameObject.FindGameObjectWithTag("CameraController");
                CameraController aCameraController = aCameraObject.GetComponent<CameraController>();
                aCameraController.enabled = false;
                // BroadcastMessage sends SetPause(true) to every component under the scene root
                // that defines that method.
                SceneManager.GetSceneRoot().BroadcastMessage("SetPause", true);

                Transform aCameraLocator = GameObject.FindWithTag("CameraLocator_Menu").transform;
                aCameraLocator.GetComponent<EL_FlickRotation>().enabled = false;
                //演出見送らず直接UI出す
                mBookDetail = UI_Manager.GetMenu<Menu_BookDetail>("Menu_BookDetail", true);
                // The detail menu is booted only if it is not already running, and it gets the
                // animal either way.
                if(!mBookDetail.IsBoot())
                    UI_Manager.BootMenu(this.gameObject, "Menu_BookDetail");
                mBookDetail.SetAnimal(aAnimal);

                SoundManager.Play(SE.BUTTON_YES);
                // Arrow blinking stops here and restarts in OnDismissFinish.
                iTween.Stop(Arrow_Right.gameObject);
                iTween.Stop(Arrow_Left.gameObject);
            }
        }
    }

    protected override void OnDismissFinish(GARRILIX_Menu iMenu)
    {
        base.OnDismissFinish(iMenu);

        // Only the detail menu's dismissal restores camera control, unpauses the scene and
        // restarts the arrows.
        if (iMenu.name == "Menu_BookDetail")
        {
            GameObject aCameraObject = GameObject.FindGameObjectWithTag("CameraController");
            CameraController aCameraController = aCameraObject.GetComponent<CameraController>();
            aCameraController.enabled = true;
            Transform aCameraLocator = GameObject.FindWithTag("CameraLocator_Menu").transform;
            aCameraLocator.GetComponent<EL_FlickRotation>().enabled = true;
            SceneManager.GetSceneRoot().BroadcastMessage("SetPause", false);

            //矢印の挙動復帰
            Arrow_Left.Execute();
            Arrow_Right.Execute();
        }
    }
}

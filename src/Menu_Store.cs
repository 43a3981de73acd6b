using System.Linq;
using UnityEngine;
using System;

#if UNITY_IPHONE

#elif UNITY_ANDROID
#endif

public class Menu_Store : GARRILIX_Menu
{
    private const string PRODUCT_PREFIX = "Product_";

    public UI_Store_Product[] UIProducts;
    public UI_String CurrentAppleCount;
    public Transform TextLocator;

    private string mRequestProductID;
    private GARRILIX_Button mUIText;
    private bool mIsTerminate;

    public override void Boot(GameObject iResumeObject)
    {
        base.Boot(iResumeObject);

        Product[] aProducts = Products.GetProducts();
        for(int aIndex = 0; aIndex < this.UIProducts.Length; aIndex++)
        {
            this.UIProducts[aIndex].SetUp(aProducts[aIndex]);
        }

        if (this.mUIText != null)
        {
            GameObject.Destroy(this.mUIText.gameObject);
        }
        this.mUIText = UI_Manager.CreateUI<GARRILIX_Button>(this.TextLocator, "UI_Text_Release_AD", true);
        this.mUIText.Setup();
    }

    protected override void BringIn(GameObject iResumeObject)
    {
        base.BringIn(iResumeObject);

        this.UpdateStatus();

        this.mIsTerminate = false;
    }

    public override void OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        // 画面遷移中の場合は、メニューボタンを無効にする
        if (SceneManager.IsChangeScene())
        {
            return;
        }

        if (UI_Manager.IsBootPurchaseDialog())
        {
            return;
        }

        if (UI_Manager.IsBootCommonDialog())
        {
            return;
        }

        if (this.mIsTerminate)
        {
            return;
        }

        string aProductID = GetValueFromPrefix(iButton.name, Menu_Store.PRODUCT_PREFIX);
        if (aProductID != null)
        {
            if (!Products.IsPurchase())
            {
                UI_Manager.BootCommonDialogOK(this.gameObject, GameStrings.GetString("Shop_PurchaseLimited"));
                return;
            }

            if (Products.IsPurchaseProcess())
            {
                UI_Manager.BootCommonDialogOK(this.gameObject, GameStrings.GetString("Shop_PurchaseProcess"));
                return;
            }

            if (this.mRequestProductID == null)
            {
                // 購入確認
                Product aProduct = Products.GetProduct(aProductID);
                if(aProduct != null)
                {
                    if (aProduct.Type == ProductType.GEM && 999 - Gem.GetCount() < aProduct.Count)
                    {
                        // 所持しうるアイテム数を超えてしまう場合
                        UI_Manager.BootCommonDialogOK(this.gameObject, GameStrings.GetString("Shop_TooManyPocket"));
                        return;
                    }
                    if (aProduct.Type == ProductType.RELEASE_AD && Game.IsReleaseAd())
                    {
                        // アプリ内広告解除の購入済みだった場合
                        UI_Manager.BootCommonDialogOK(this.gameObject, GameStrings.GetString("Shop_AlreadyPurchased"));
                        return;
                    }
                    UI_Manager.BootCommonDialogYesNo(this.gameObject, GameStrings.GetString("Shop_PurchaseQuestion", aProduct.Name));
                    this.mRequestProductID = aProductID;
                }
            }

            return;
        }

        if (iButton.name == "Back")
        {
            this.mIsTerminate = true;
            this.Terminate();

            SoundManager.Play(SE.BUTTON_NO);
            return;
        }

        base.OnButtonPressed(iButton);
    }

    private void OnDialogFinish(GARRILIX_Dialog iDialog)
    {
        if (this.mRequestProductID != null)
        {
            if (iDialog.GetResult() == GARRILIX_DialogResult.OK)
            {
                Products.RequestPurchase(this.mRequestProductID);
            }
            else if (iDialog.GetResult() == GARRILIX_DialogResult.RESTORE)
            {
                // リストア
                EL_PurchaseManager.RestoreTransactions();
            }

            this.mRequestProductID = null;
        }
    }

    private void UpdateStatus()
    {
        this.CurrentAppleCount.SetString(Gem.GetCount().ToString());
    }
}

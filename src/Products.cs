/*
 * Keeps the store's product list and turns purchase results into in-game effects and player
 * messages. Initialize copies the imported List into static fields, reloads any unhandled results
 * saved in PlayerPrefs, and subscribes to the purchase manager's events. Start then registers
 * every product with that manager. Each purchase event adds a Purchase to the sPurchases queue,
 * saves it, and tries to show a dialog. OpenPurchaseDialog handles one entry per call and refuses
 * while a purchase dialog is up or the battle scene is running, so Update keeps retrying until the
 * queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*=========================================================================================
  クラス
=========================================================================================*/
public class Products : EL_XMLImportSingleton<Products>
{
	//=====================================================================================
	// 内部クラス
	//=====================================================================================
	// 購入リソース
	private class Purchase
	{
		public string ProductID;
		public string State;
	}


	// 購入状態
	private const string PURCHASE_STATE_SUCCEEDED = "Succeeded";
	private const string PURCHASE_STATE_CANCELLED = "Cancelled";
	private const string PURCHASE_STATE_REFUNDED = "Refunded";
	private const string PURCHASE_STATE_FAILED = "Failed";

	// 保存
	private const string FORMAT_PURCHASE_PREFIX = "Products_Purchase_{0:000}_";
	private const string KEY_PURCHASE_COUNT = "Products_PurchaseCount";
	private const string KEY_PRODUCT_ID = "ID";
	private const string KEY_STATE = "State";



	//=====================================================================================
	// データメンバ
	//=====================================================================================
	public Product[] List;

	/// <summary>
	/// Static copies of the instance's List and lookup map, set in Initialize; the static accessors
	/// need Initialize to have run first.
	/// </summary>
	private static Product[] sProducts = null;
	private static EL_IDMap<string, Product> sProductMap;
	/// <summary>
	/// Results not yet applied, oldest first; Save writes it out and Load rebuilds it.
	/// </summary>
	private static Queue<Purchase> sPurchases;
	/// <summary>
	/// Checked first in OpenPurchaseDialog; Initialize sets it to true and nothing here changes it.
	/// </summary>
	private static bool sIsOpenDialog;
	



	//=====================================================================================
	// アクセサ
	//=====================================================================================
	public static Product[] GetProducts()
	{
		return sProducts;
	}

	/// <summary>
	/// Returns null for an ID that isn't in the map instead of throwing.
	/// </summary>
	public static Product GetProduct(string iID)
	{
		return
			sProductMap.ContainsKey(iID) ?
			sProductMap[iID] :
			null;
	}





	//=====================================================================================
	// メンバ関数
	//=====================================================================================
	public static bool IsPurchase()
	{
		return EL_PurchaseManager.IsPurchase();
	}

	public static bool IsPurchaseProcess()
	{
		return EL_PurchaseManager.IsPurchasingProcess();
	}

	public static bool RequestPurchase(string iProductID)
	{
		return EL_PurchaseManager.RequestPurchase(iProductID);
	}

	/// <summary>
	/// The queue must exist before Load, because Load fills it through EnqueuePurchase.
	/// </summary>
	protected override void Initialize()
	{
		sProducts = List;
		sProductMap = new EL_IDMap<string, Product>(sProducts, string.Empty);
		sPurchases = new Queue<Purchase>();
		sIsOpenDialog = true;


		Load();

		// イベント
		EL_PurchaseManager.PurchaseSucceededEvent += OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent += OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent += OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent += OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent += OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent += OnRestoreTransactionFailed;


		// プロダクトの登録を開始
		EL_PurchaseManager.SetEnable(true);
	}

	/// <summary>
	/// Registration only runs when RegisterProductBegin returns true, and every product is
	/// registered between the Begin and End calls.
	/// </summary>
	private void Start()
	{
		// プロダクトの登録
		if (EL_PurchaseManager.RegisterProductBegin())
		{
			var aProducts = GetProducts();
			foreach (var zProduct in aProducts)
			{
				if (zProduct.IsConsumable)
				{
					EL_PurchaseManager.RegisterProduct_Consumable(zProduct.ID);
				}
				else
				{
					EL_PurchaseManager.RegisterProduct_NonConsumable(zProduct.ID);
				}
			}

			EL_PurchaseManager.RegisterProductEnd();
		}
	}

	private void OnDestroy()
	{
		// Returns early when this object is not the instance that GetInstance returns, leaving the
		// purchase manager and its event handlers untouched.
		if (EL_Singleton<Products>.GetInstance() != this)
		{
			return;
		}

		EL_PurchaseManager.SetEnable(false);

		// イベント
		EL_PurchaseManager.PurchaseSucceededEvent -= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent -= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent -= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent -= OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent -= OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent -= OnRestoreTransactionFailed;
	}

	private void OnPurchaseSucceeded(string iProductID)
	{
		// Each handler saves the queue before trying the dialog, so a result that arrives is on
		// disk even if it can't be shown yet.
		EnqueuePurchase(iProductID, PURCHASE_STATE_SUCCEEDED);
		Save();
		OpenPurchaseDialog();
	}

	private void OnPurchaseCancelled(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_CANCELLED);
		Save();
		OpenPurchaseDialog();
	}

	private void OnPurchaseRefunded(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_REFUNDED);
		Save();
		OpenPurchaseDialog();
	}

	private void OnPurchaseFailed(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_FAILED);
		Save();
		OpenPurchaseDialog();
	}

	private void OnRestoreTransactionSucceeded()
	{
	}

	private void OnRestoreTransactionFailed()
	{
	}

	// _ios が付与されている場合削除
	private string RemoveSuffix_iOS(string iProductID)
	{
		string zDelete = "_ios";
		if (iProductID != null && iProductID.Length >= zDelete.Length)
		{
			if (iProductID.Substring(iProductID.Length - zDelete.Length) == zDelete)
			{
				return iProductID.Substring(0, iProductID.Length - zDelete.Length);
			}
		}
		return iProductID;
	}

	/// <summary>
	/// Silently drops an entry with a null ID or state. Load can produce these when a saved key is
	/// missing.
	/// </summary>
	private void EnqueuePurchase(string iProductID, string iState)
	{
		if (iProductID == null || iState == null)
		{
			return;
		}

		string productID = iProductID;
		var aPurchase = new Purchase();
		aPurchase.ProductID = productID;
		aPurchase.State = iState;
		sPurchases.Enqueue(aPurchase);
	}

	private void OpenPurchaseDialog()
	{
		// Every guard returns without dequeuing, so the entry stays queued for the next Update.
		if (!sIsOpenDialog)
		{
			return;
		}
		if (sPurchases.Count == 0)
		{
			return;
		}
		if (UI_Manager.IsBootPurchaseDialog())
		{
			return;
		}
		if (SceneManager.GetCurrentScene() == Game.Scene.BATTLE)
		{
			return;
		}


		// Dequeued before Save below, so an entry whose effect has been applied is not written
		// back and is not applied again after a reload.
		Purchase aPurchase = sPurchases.Dequeue();
		Product aProduct = GetProduct(aPurchase.ProductID);
		if (aProduct == null)
		{
			return;
		}

		// Succeeded and Refunded change gems or the ad-release flag in opposite directions.
		// Cancelled and Failed only show a message.
		if (aPurchase.State == PURCHASE_STATE_SUCCEEDED)
		{
			if (aProduct.Type == ProductType.GEM)
			{
				Gem.AddCount(aProduct.Count);
			}
			else if (aProduct.Type == ProductType.RELEASE_AD)
			{
				Game.SetReleaseAd(true);
			}

		}
		else if (aPurchase.State == PURCHASE_STATE_REFUNDED)
		{
			if (aProduct.Type == ProductType.GEM)
			{
				Gem.AddCount(-aProduct.Count);
			}
			else if (aProduct.Type == ProductType.RELEASE_AD)
			{
				Game.SetReleaseAd(false);
			}
		}
		Save();
		GameData.Save(true);
		UI_Manager.UpdateStatusAll();




		// For a refunded product the key is "Products_PurchaseMessage_Refunded". The resulting
		// format string receives the product Name as {0}.
		string aMessageKey = "Products_PurchaseMessage_" + aPurchase.State;
		string aMessageFormat = GameStrings.GetString(aMessageKey);
		string aMessage = string.Format(aMessageFormat, aProduct.Name);
		UI_Manager.BootPurchaseDialog(gameObject, aMessage);
	}

	private void Load()
	{
		// 購入からリソース構築
		int aPurchaseCount = PlayerPrefs.GetInt(KEY_PURCHASE_COUNT, 0);
		// Reads only as many entries as the saved count, so stale keys at higher indexes are
		// ignored.
		for (int i = 0; i < aPurchaseCount; ++i)
		{
			string aKeyPrefix = string.Format(FORMAT_PURCHASE_PREFIX, i);
			string aProductIDKey = aKeyPrefix + KEY_PRODUCT_ID;
			string aStateKey = aKeyPrefix + KEY_STATE;
			EnqueuePurchase
			(
				PlayerPrefs.GetString(aProductIDKey, null),
				PlayerPrefs.GetString(aStateKey, null)
			);
		}
	}

	private void Save()
	{
		// Rewrites the queue from index 0 up, in queue order. The count limits what Load reads
		// back.
		PlayerPrefs.SetInt(KEY_PURCHASE_COUNT, sPurchases.Count);
		int aIndex = 0;
		foreach (Purchase zPurchase in sPurchases)
		{
			string zKeyPrefix = string.Format(FORMAT_PURCHASE_PREFIX, aIndex);
			string zProductIDKey = zKeyPrefix + KEY_PRODUCT_ID;
			string zStateKey = zKeyPrefix + KEY_STATE;

			PlayerPrefs.SetString(zProductIDKey, zPurchase.ProductID);
			PlayerPrefs.SetString(zStateKey, zPurchase.State);
			++aIndex;
		}
		PlayerPrefs.Save();
	}

	private void Update()
	{
		// Dialogs wait until the battle scene is left; the queued entries are then shown one per
		// free frame.
		if (SceneManager.GetCurrentScene() == Game.Scene.BATTLE)
		{
			return;
		}



		if (sPurchases.Count > 0)
		{
			OpenPurchaseDialog();
		}
	}
}

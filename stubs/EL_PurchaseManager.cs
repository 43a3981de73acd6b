// Stand-in for the maker's billing bridge to the app store (EL_PurchaseManager). SKELETON.
using UnityEngine;
public delegate void EL_PurchaseEventHandler(string iProductID);
public delegate void EL_RestoreEventHandler();
public class EL_PurchaseManager : MonoBehaviour {
  public static event EL_PurchaseEventHandler PurchaseSucceededEvent, PurchaseCancelledEvent, PurchaseRefundedEvent, PurchaseFailedEvent;
  public static event EL_RestoreEventHandler RestoreTransactionSucceededEvent, RestoreTransactionFailedEvent;
  public static void SetEnable(bool iIsEnable) {}
  public static bool RegisterProductBegin() { return false; }
  public static void RegisterProduct_Consumable(string iProductID) {}
  public static void RegisterProduct_NonConsumable(string iProductID) {}
  public static void RegisterProductEnd() {}
  public static bool IsPurchase() { return false; }
  public static bool IsPurchasingProcess() { return false; }
  public static bool RequestPurchase(string iProductID) { return false; }
  public static void RestoreTransactions() {}
}

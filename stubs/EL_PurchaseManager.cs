// Stand-in for the maker's billing bridge to the app store (EL_PurchaseManager). There is no store: it answers
// unpaid, a purchase ends cancelled on a later frame and a restore ends with nothing restored. Only a test's own
// call (SetTestOutcome, Refund) makes purchases succeed or sends a refund. The results are sent from
// the Update of a hidden object it makes for them.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void EL_PurchaseEventHandler(string iProductID);
public delegate void EL_RestoreEventHandler();

public class EL_PurchaseManager : MonoBehaviour {
	public enum Outcome { CANCELLED, SUCCEEDED }

	public static event EL_PurchaseEventHandler PurchaseSucceededEvent, PurchaseCancelledEvent, PurchaseRefundedEvent;
	// no purchase here fails: a failure is never sent
	public static event EL_PurchaseEventHandler PurchaseFailedEvent;
	public static event EL_RestoreEventHandler RestoreTransactionSucceededEvent, RestoreTransactionFailedEvent;

	static EL_PurchaseManager sDriver;
	static bool sIsEnable, sIsRegistered;
	static List<string> sProductIDs = new List<string>();
	static Outcome sOutcome = Outcome.CANCELLED;
	static string sPurchasingID;
	// results to send, each after the frame it was made in
	static List<KeyValuePair<int, Action>> sResults = new List<KeyValuePair<int, Action>>();

	// store connection; both ways drop the registered products, the results not yet sent and the test outcome
	public static void SetEnable(bool iIsEnable) {
		sIsEnable = iIsEnable;
		sIsRegistered = false;
		sProductIDs.Clear();
		sResults.Clear();
		sPurchasingID = null;
		sOutcome = Outcome.CANCELLED;
	}

	public static bool RegisterProductBegin() {
		sProductIDs.Clear();
		return sIsEnable;
	}
	public static void RegisterProduct_Consumable(string iProductID) { sProductIDs.Add(iProductID); }
	public static void RegisterProduct_NonConsumable(string iProductID) { sProductIDs.Add(iProductID); }
	public static void RegisterProductEnd() { sIsRegistered = sIsEnable; }

	// the store can be used: connected and products registered
	public static bool IsPurchase() { return sIsEnable && sIsRegistered; }
	public static bool IsPurchasingProcess() { return sPurchasingID != null; }

	public static bool RequestPurchase(string iProductID) {
		if (!IsPurchase() || IsPurchasingProcess() || !sProductIDs.Contains(iProductID)) {
			return false;
		}
		sPurchasingID = iProductID;
		Outcome lOutcome = sOutcome;
		Send(() => {
			sPurchasingID = null;
			EL_PurchaseEventHandler lEvent = lOutcome == Outcome.SUCCEEDED ? PurchaseSucceededEvent : PurchaseCancelledEvent;
			if (lEvent != null) lEvent(iProductID);
		});
		return true;
	}

	// nothing was bought from a store, so nothing is restored
	public static void RestoreTransactions() {
		bool lIsConnected = IsPurchase();
		Send(() => {
			EL_RestoreEventHandler lEvent = lIsConnected ? RestoreTransactionSucceededEvent : RestoreTransactionFailedEvent;
			if (lEvent != null) lEvent();
		});
	}

	// tests only: how the following purchases end (until the store is turned off)
	public static void SetTestOutcome(Outcome iOutcome) { sOutcome = iOutcome; }

	// tests only: the store reports a refund of the product on a later frame
	public static void Refund(string iProductID) {
		Send(() => { if (PurchaseRefundedEvent != null) PurchaseRefundedEvent(iProductID); });
	}

	static void Send(Action iResult) {
		if (sDriver == null) {
			sDriver = new GameObject("EL_PurchaseManager").AddComponent<EL_PurchaseManager>();
			DontDestroyOnLoad(sDriver.gameObject);
		}
		sResults.Add(new KeyValuePair<int, Action>(EngineHost.FrameCount, iResult));
	}

	void Update() {
		List<KeyValuePair<int, Action>> lDue = sResults.FindAll(z => z.Key < EngineHost.FrameCount);
		sResults.RemoveAll(z => z.Key < EngineHost.FrameCount);
		foreach (KeyValuePair<int, Action> lResult in lDue) {
			lResult.Value();
		}
	}
}

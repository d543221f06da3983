/*
 * Static in-app purchase layer that turns billing callbacks into a small set of public events for
 * the rest of the game. Each private handler checks that the matching event has subscribers and
 * then raises it. Most handlers drop the payload or error text; a successful purchase passes on
 * only the product id, and a failed restore passes on its error. When a product list arrives, the
 * purchase history and live products are stored and initializedEvent fires. CanMakePurchases
 * reports billingSupported, which starts false.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class IAP : MonoBehaviour {
	/// <summary>
	/// Set only by OnProductListReceived, so these lists stay null until a product list has
	/// arrived.
	/// </summary>
	static List<GooglePurchase> purchaseHistoryList;
	static List<GoogleSkuInfo> liveProductList;
	static bool billingSupported = false;
	//***** EVENTS *****
	public static event Action initializedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action purchaseFailedEvent;
	public static event Action purchaseCancelledEvent;
	public static event Action restoreSucceededEvent;
	public static event Action<string> restoreFailedEvent;
	//***** PUBLIC METHODS *****
	void Awake() {}
	public static void Init() {}
	public static bool CanMakePurchases() {return billingSupported;}
	public static void Purchase(string product_id, string payload = "") {}
	public static void RestorePurchases() {}
	public static void Stop() {}
	//***** PRIVATE METHODS *****
	//billing support
	static void OnBillingSupportedEvent() {}
	/// <summary>
	/// initializedEvent fires here too, so a listener cannot tell from the event alone whether
	/// billing works and must ask CanMakePurchases; the error text is discarded.
	/// </summary>
	static void OnBillingNotSupportedEvent(string error) {
		if (initializedEvent != null)
			initializedEvent();
	}
	//product list
	static void OnProductListReceived(List<GooglePurchase> history, List<GoogleSkuInfo> productList) {
		purchaseHistoryList = history;
		liveProductList = productList;
		if (initializedEvent != null)
			initializedEvent();
	}
	static void OnProductListFailed(string error) {}
	
	//purchase
	static void OnPurchaseSucceededEvent(string productId, string developerPayload) {
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}
	/// <summary>
	/// This overload takes a whole purchase record but forwards only its productId, matching what
	/// the string overload sends.
	/// </summary>
	static void OnPurchaseSucceededEvent(GooglePurchase transaction) {
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(transaction.productId);
	}
	static void OnPurchaseCancelledEvent(string productId, string developerPayload) {
		if (purchaseCancelledEvent != null)
			purchaseCancelledEvent();
	}
	/// <summary>
	/// A cancellation reported with only an error string raises the same argument-free event as one
	/// reported with a product id.
	/// </summary>
	static void OnPurchaseCancelledEvent(string error) {
		if (purchaseCancelledEvent != null)
			purchaseCancelledEvent();
	}
	static void OnPurchaseFailedEvent(string productId, string developerPayload) {
		if (purchaseFailedEvent != null)
			purchaseFailedEvent();
	}
	static void OnPurchaseFailedEvent(string error) {
		if (purchaseFailedEvent != null)
			purchaseFailedEvent();
	}
	
	//restore
	static void OnTransactionsRestoredEvent() {
		if (restoreSucceededEvent != null)
			restoreSucceededEvent();
	}
	/// <summary>
	/// The only handler that forwards its error text to listeners.
	/// </summary>
	static void OnTransactionRestoreFailedEvent(string error) {
		if (restoreFailedEvent != null)
			restoreFailedEvent(error);
	}
	
	static void OnPurchaseSignatureVerifiedEvent(Hashtable payload) {}
}

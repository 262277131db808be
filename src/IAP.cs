using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Prime31;

/// <summary>
/// In-app purchases through Google billing. Lives from the first scene on (DontDestroyOnLoad); on
/// waking it asks billing for the products the player owns and for the store's product details.
/// </summary>
public class IAP : MonoBehaviour
{
	public static IAP instance;

	/// <summary>The products billing reports as owned.</summary>
	public List<GooglePurchase> purchasedProductList = new List<GooglePurchase> ();
	/// <summary>The product details (price, title) billing reports.</summary>
	public List<GoogleSkuInfo> registeredProductList = new List<GoogleSkuInfo> ();

	UnityAction<string> successCallback;
	UnityAction<string> failureCallback;

	void Awake ()
	{
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		GoogleIAB.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIAB.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIAB.purchaseFailedEvent += OnPurchaseFailed;

		GoogleIAB.init ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		List<string> skus = new List<string> ();
		foreach (ProductID id in Enum.GetValues (typeof(ProductID))) {
			if (!skus.Contains (GetProductName (id))) {
				skus.Add (GetProductName (id));
			}
		}
		GoogleIAB.queryInventory (skus.ToArray ());
	}

	void OnDestroy ()
	{
		if (instance != this) {
			return;
		}
		GoogleIAB.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		GoogleIAB.purchaseSucceededEvent -= OnPurchaseSucceeded;
		GoogleIAB.purchaseFailedEvent -= OnPurchaseFailed;
		instance = null;
	}

	/// <summary>The store's product id: the enum name with '_' written as '.'.</summary>
	public string GetProductName (ProductID id)
	{
		return id.ToString ().Replace ('_', '.');
	}

	/// <summary>Starts a purchase; success gets the product id, failure (if any) the reason.</summary>
	public void InitPurchase (string productId, UnityAction<string> success, UnityAction<string> failure = null)
	{
		successCallback = success;
		failureCallback = failure;
		GoogleIAB.purchaseProduct (productId);
	}

	void OnQueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		purchasedProductList = purchases;
		registeredProductList = skus;
	}

	void OnPurchaseSucceeded (GooglePurchase purchase)
	{
		purchasedProductList.Add (purchase);
		if (successCallback != null) {
			successCallback (purchase.productId);
		}
	}

	void OnPurchaseFailed (string reason, int code)
	{
		if (failureCallback != null) {
			failureCallback (reason);
		}
	}
}

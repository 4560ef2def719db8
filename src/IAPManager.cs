/*
 * Holds the Unity IAP store connection for the whole game; the first instance survives scene loads
 * and registers every id in productIds in Start. Items join a static list through GetProductData.
 * When the store opens, each listed item gets its title, description, price and receipt state, and
 * purchase results go to every item with the purchased product id.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Opens the store with the products listed in productIds and lives across scenes. Items ask it
/// for their store data and purchases, and hear the answers through IAPItem.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
	private static IAPManager instance;
	/// <summary>
	/// Static, so items registered before the store opens or from other scenes are kept. Null
	/// entries are pruned before each use.
	/// </summary>
	private static List<IAPItem> items = new List<IAPItem>();

	public string[] productIds;

	private IStoreController controller;

	void Awake ()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (instance != this)
		{
			Destroy (gameObject);
		}
	}

	void Start ()
	{
		if (instance != this)
			return;

		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		foreach (string id in productIds)
			builder.AddProduct (id, id == ItemPremium.Type.COIN_PACK.ToString () ? ProductType.Consumable : ProductType.NonConsumable);

		UnityPurchasing.Initialize (this, builder);
	}

	private static bool IsInitialized
	{
		get { return instance != null && instance.controller != null; }
	}

	/// <summary>
	/// The item hears its store data at once when the store is open, else as soon as it opens.
	/// </summary>
	public static void GetProductData (IAPItem item)
	{
		items.RemoveAll (i => i == null);
		if (!items.Contains (item))
			items.Add (item);

		if (IsInitialized)
			instance.FetchProductData (item);
	}

	public static void BuyProduct (IAPItem item)
	{
		// Before the store opens, or for an id it does not list, the item is told
		// PurchasingUnavailable at once.
		Product product = IsInitialized ? instance.controller.products.WithID (item.productId) : null;
		if (product == null)
		{
			item.PurchaseFailed (PurchaseFailureReason.PurchasingUnavailable);
			return;
		}

		instance.controller.InitiatePurchase (product);
	}

	void FetchProductData (IAPItem item)
	{
		Product product = controller.products.WithID (item.productId);
		// An id the store does not list sends nothing, so that item never hears its data.
		if (product != null)
			item.FetchedFromStore (product.metadata.localizedTitle, product.metadata.localizedDescription, product.metadata.localizedPrice, product.hasReceipt);
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log ("Store initialized");
		this.controller = controller;
		items.RemoveAll (i => i == null);
		foreach (IAPItem item in items.ToArray ())
			FetchProductData (item);
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("Store failed to initialize: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		foreach (IAPItem item in ItemsOf (e.purchasedProduct))
			item.PurchaseSucessful ();
		// Complete is returned even when no item matches the product.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
	{
		foreach (IAPItem item in ItemsOf (product))
			item.PurchaseFailed (reason);
	}

	List<IAPItem> ItemsOf (Product product)
	{
		items.RemoveAll (i => i == null);
		return items.FindAll (i => i.productId == product.definition.id);
	}
}

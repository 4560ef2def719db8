using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A product of the store. IAPManager tells it the store's data and the outcome of a purchase;
/// productId is the product's id in the store.
/// </summary>
public class IAPItem : MonoBehaviour
{
	public string productId;

	public virtual void FetchedFromStore (string title, string description, decimal price, bool hasReceipt)
	{
		Debug.Log ("Fetched from store: " + productId + " " + title + " " + price);
	}

	public virtual void PurchaseSucessful ()
	{
	}

	public virtual void PurchaseFailed (PurchaseFailureReason reason)
	{
	}

	public virtual void Buy ()
	{
		IAPManager.BuyProduct (this);
	}
}

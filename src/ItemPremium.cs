/*
 * Store item bought with real money: Start asks IAPManager for product data, FetchedFromStore
 * keeps the price and re-grants items that have a receipt, and Buy hands off to IAPItem after its
 * guards. Double coins and remove ads are one-time flags saved in PlayerPrefs; coin packs add
 * reward to the wallet on each grant.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class ItemPremium : IAPItem
{
	public enum Type
	{
		DOUBLE_COINS,
		REMOVE_ADS,
		COIN_PACK
	}
	
	static string DOUBLE_COINS = "DOUBLE_COINS";
	static string REMOVE_ADS = "REMOVE_ADS";
	
	public static bool DoubleCoins
	{
		get{return PlayerPrefs.GetInt(DOUBLE_COINS, 0) == 1;}
		set{ PlayerPrefs.SetInt(DOUBLE_COINS, value?1:0); PlayerPrefs.Save(); }
	}
	
	public static bool RemoveAds
	{
		get{ return PlayerPrefs.GetInt(REMOVE_ADS, 0) == 1;}
		set{ PlayerPrefs.SetInt(REMOVE_ADS, value?1:0); PlayerPrefs.Save(); }
	}
	
	private const string NO_PRICE = "...";
	
	public Type			type;
	public decimal 		price;
	public int			reward;
	public GameObject 	button;
	public UILabel 		priceLabel;
	
	/// <summary>
	/// Static, so one purchase in progress blocks Buy on every premium item until success or
	/// failure clears it.
	/// </summary>
	private static bool isPurchasing;

	void OnEnable ()
	{
		UpdateButtonState ();
	}

	void Start ()
	{
		isPurchasing = false;
		IAPManager.GetProductData(this);	
	}
	
	public override void FetchedFromStore (string title, string description, decimal price, bool hasReceipt)
	{
		base.FetchedFromStore(title, description, price, hasReceipt);
		this.price = price;
		
		// A receipt re-grants the reward; the flag checks in GiveReward keep one-time items from
		// repeating their popup.
		if(hasReceipt)
			GiveReward ();
		
		UpdateButtonState ();
	}
	
	public override void PurchaseSucessful ()
	{
		Debug.Log("Purchase Successful for " + type + " " + reward);
		GiveReward ();
		isPurchasing = false;
	}
	
	public override void PurchaseFailed (PurchaseFailureReason reason)
	{
		Debug.Log("Purchase failed: " + reason);
		Popup.ShowOk(Localization.Get("PURCHASE_FAILED"));
		isPurchasing = false;
	}
	
	void UpdateButtonState ()
	{
		bool state = false;

		// Coin packs leave state false, so their button stays enabled.
		if(type == Type.DOUBLE_COINS)
			state = DoubleCoins;
		else if(type == Type.REMOVE_ADS)
			state = RemoveAds;

		// A price of 1.5 shows as "$ 1.50"; zero means no price was fetched.
		priceLabel.text = price > 0 ? string.Format("$ {0:0.00}", price) : NO_PRICE;
		priceLabel.enabled = !state;

		button.GetComponent<UIButton>().isEnabled = !state;
	}
	
	public override void Buy ()
	{
		if(isPurchasing)
			return;
		
		// The label still reading NO_PRICE means no price came from the store.
		if(priceLabel.text == NO_PRICE)
		{
			Popup.ShowOk (Localization.Get("ERROR_FETCH_FROM_STORE"));
			return;
		}
		
		isPurchasing = true;
		base.Buy ();
	}
	
	void GiveReward ()
	{
		if(type == Type.DOUBLE_COINS)
		{
			if(!DoubleCoins)
			{
				Popup.ShowOk(Localization.Get("BOUGHT_DOUBLE_COINS"));
				DoubleCoins = true;
			}
		}
		else if(type == Type.REMOVE_ADS)
		{
			if(!RemoveAds)
			{
				Popup.ShowOk(Localization.Get("BOUGHT_REMOVE_ADS"));
				RemoveAds = true;
			}
		}
		else if(type == Type.COIN_PACK)
		{
			Popup.ShowOk(string.Format(Localization.Get("REWARD_COIN"), reward));
			Wallet.AddFunds(reward);
		}

		UpdateButtonState ();
	}
}

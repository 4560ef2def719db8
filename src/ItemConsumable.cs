/*
 * Shop entry for a consumable: Buy checks the wallet and shows a popup when coins fall short,
 * otherwise deducts the price, adds one to the matching Global counter and counts a purchase for
 * missions.
 */
using UnityEngine;

public class ItemConsumable : MonoBehaviour
{
	public enum Type
	{
		ExtraLife,
		Magnet,
		FullEnergy
	}

	public Type type;
	public int price;

	// Use this for initialization
	void Start ()
	{
		// Needs a child path Buy/Price holding a UILabel.
		transform.Find("Buy").Find("Price").GetComponent<UILabel>().text = price.ToString();
	}

	public void Buy ()
	{
		if(Wallet.TotalFunds < price)
		{
			Popup.ShowOk(Localization.Get("NOT_ENOUGH_COINS"));
			return;
		}

		BuyConfirmation();
	}
	
	void BuyConfirmation ()
	{
		Wallet.RemoveFunds(price);
		ItemBought(type);
	}
	
	void ItemBought (Type type)
	{
		switch(type)
		{
		case Type.ExtraLife:
			Global.ExtraLife++;
			break;
		case Type.Magnet:
			Global.Magnet++;
			break;
		case Type.FullEnergy:
			Global.FullEnergy++;
			break;
		}

		MissionsController.BuyItem++;
	}
}

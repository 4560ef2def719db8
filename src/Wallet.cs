/*
 * Coin balance stored in PlayerPrefs; AddFunds and RemoveFunds rewrite it and raise
 * OnFundsUpdated, which every Wallet display subscribes to in Start to refresh its child UILabel.
 */
using UnityEngine;
using System;

public class Wallet : MonoBehaviour
{
	private const string 	FUNDS_KEYWORD		= "FUNDS";
	public static Action	OnFundsUpdated;
	
	public static int TotalFunds
	{
		get{ return PlayerPrefs.GetInt(FUNDS_KEYWORD, 0); }
	}
	
	void OnDestroy ()
	{
		OnFundsUpdated -= UpdateFunds;
	}

	void OnEnable ()
	{
		UpdateFunds ();
	}
	
	void Start ()
	{
		OnFundsUpdated += UpdateFunds;
	}
	
	void Update ()
	{

	}
	
	void UpdateFunds ()
	{
		GetComponentInChildren<UILabel>().text = string.Format("{0}", TotalFunds);
	}
	
	public static void AddFunds (int fundsToAdd)
	{
		PlayerPrefs.SetInt(FUNDS_KEYWORD, TotalFunds + fundsToAdd);
		
		if(OnFundsUpdated != null)
			OnFundsUpdated();
	}
	
	/// <summary>
	/// Subtracts as given; ItemConsumable.Buy checks TotalFunds before calling it.
	/// </summary>
	public static void RemoveFunds (int fundsToRemove)
	{
		PlayerPrefs.SetInt(FUNDS_KEYWORD, TotalFunds - fundsToRemove);
		
		if(OnFundsUpdated != null)
			OnFundsUpdated();
	}
}

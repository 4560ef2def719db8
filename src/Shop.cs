/*
 * Three-tab shop panel: selecting a tab turns on its active tag and scroll view and switches the
 * other two to their inactive tag. Each tab object needs children Tag/active, Tag/inactive and
 * Scroll View.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	public GameObject			consumablesTab;
	public GameObject			premiumTab;
	public GameObject			iapTab;
	
	public enum Tab
	{
		None,
		Consumables,
		Premium,
		IAP
	}
	
	/// <summary>
	/// Reopening the shop always starts on the consumables tab.
	/// </summary>
	void OnEnable ()
	{
		ActivateTab(consumablesTab);
		InactivateTab(premiumTab);
		InactivateTab(iapTab);
	}
	
	void ActivateTab (GameObject tab)
	{
		// A missing child makes Find return null and this call throw.
		tab.transform.Find("Tag").Find("active").gameObject.SetActive(true);
		tab.transform.Find("Tag").Find("inactive").gameObject.SetActive(false);
		tab.transform.Find("Scroll View").gameObject.SetActive(true);
	}
	
	void InactivateTab (GameObject tab)
	{
		tab.transform.Find("Tag").Find("active").gameObject.SetActive(false);
		tab.transform.Find("Tag").Find("inactive").gameObject.SetActive(true);
		tab.transform.Find("Scroll View").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Tab.None matches no branch and leaves the tabs unchanged.
	/// </summary>
	public void ActivateSpecificTab (Tab tab)
	{
		if(tab == Tab.Consumables)
			SelectConsumables();
		else if(tab == Tab.Premium)
			SelectPremium();
		else if(tab == Tab.IAP)
			SelectIAP();
	}

	public void SelectConsumables ()
	{
		ActivateTab(consumablesTab);
		InactivateTab(premiumTab);
		InactivateTab(iapTab);
	}

	public void SelectPremium ()
	{
		InactivateTab(consumablesTab);
		ActivateTab(premiumTab);
		InactivateTab(iapTab);
	}

	public void SelectIAP ()
	{
		InactivateTab(consumablesTab);
		InactivateTab(premiumTab);
		ActivateTab(iapTab);
	}
}

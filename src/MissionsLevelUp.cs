/*
 * When shown, displays the level at index PlayerLevel in AllPlayerLevel, numbered from 1 (index 0
 * shows lvl1), with its coin reward; Hide pays that reward and closes the panel.
 */
using UnityEngine;

public class MissionsLevelUp : MonoBehaviour
{
	public UILabel level;
	public UILabel reward;
	
	private void OnEnable ()
	{
		int playerLevel = MissionsController.PlayerLevel;
		level.text = "lvl" + (playerLevel + 1) + ": " + Localization.Get(MissionsController.AllPlayerLevel[playerLevel].name);
		reward.text = MissionsController.AllPlayerLevel[playerLevel].reward.ToString();
	}

	public void Hide()
	{
		Wallet.AddFunds(MissionsController.AllPlayerLevel[MissionsController.PlayerLevel].reward);
		gameObject.SetActive (false);
	}
}

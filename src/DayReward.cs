/*
 * One slot of the daily reward panel: it shows a check once the streak has reached its day and
 * pays out its reward when collected.
 */
using UnityEngine;

public class DayReward : MonoBehaviour {

	public enum Reward {
		Coins,
		SuperCharge,
		ExtraLife,
		Panda,
	}

	public int day;
	public Reward reward;
	public int amount;
	public GameObject check;

	public virtual bool Build(int currentDay) {
		// The day wraps every 7: currentDay 9 gives 2, so days 0 to 2 are checked.
		bool isActive = day <= (currentDay % 7);
		check.SetActive(isActive);
		return isActive;
	}

	public void Collect() {
		switch(reward) {
			case Reward.Coins:
				Wallet.AddFunds(amount);
				break;
			case Reward.SuperCharge:
				Global.FullEnergy++;
				break;
			case Reward.ExtraLife:
				Global.ExtraLife++;
				break;
			case Reward.Panda:
				CharacterSelection.UnlockCharacter(CharacterSelection.Characters.MasterPanda);
				break;
		}//switch
	}
}

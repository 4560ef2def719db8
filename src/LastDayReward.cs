/*
 * Final slot of the panel, which switches to a second reward from the second week on.
 */
using UnityEngine;

public class LastDayReward : DayReward {

	public Reward secondReward;
	public int secondAmount;
	public GameObject firstRewardObject;
	public GameObject secondRewardObject;

	public override bool Build(int currentDay) {
		bool isSecondWeek = currentDay >= 7;
		if(isSecondWeek) {
			// The swap overwrites the first reward on this instance, so Collect then pays the
			// second one.
			reward = secondReward;
			amount = secondAmount;
		}//if
		firstRewardObject.SetActive(!isSecondWeek);
		secondRewardObject.SetActive(isSecondWeek);
		return base.Build(currentDay);
	}
}

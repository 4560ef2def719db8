/*
 * Confirms in a popup, then on OK plays a rewarded ad if ready; the ad callback adds reward coins
 * and reports them.
 */
using UnityEngine;

public class VideoReward : MonoBehaviour
{
	public int reward = 10;
	
	public void WatchVideo ()
	{
		Popup.ShowVideo (string.Format(Localization.Get("VIDEO_COIN"), reward), PlayVideo);
	}
	
	void PlayVideo ()
	{
		if(AdMobHelper.IsRewardedVideoReady)
			AdMobHelper.ShowRewardedVideo (GiveReward);
		else
			Popup.ShowOk(Localization.Get("VIDEO_NOT_READY"));
	}
	
	void GiveReward ()
	{
		Wallet.AddFunds (reward);
		Popup.ShowOk(string.Format(Localization.Get("REWARD_COIN"), reward));
	}
}

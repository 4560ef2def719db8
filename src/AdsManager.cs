using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The ads of the examples screen: the rewarded video and the interstitial go through
/// AdMobHelper, the banner is its own. Each result is written to UIManager's result text.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance;

	public string bannerId = "BANNER_ID";

	private BannerView banner;

	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (Instance != this)
		{
			Destroy (gameObject);
			return;
		}

		banner = new BannerView (bannerId, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowRewardedVideo ()
	{
		if (AdMobHelper.IsRewardedVideoReady)
			AdMobHelper.ShowRewardedVideo (() => ShowResult ("Rewarded video: reward received"));
		else
			ShowResult ("Rewarded video not ready");
	}

	public void ShowInterstitial ()
	{
		if (AdMobHelper.IsInterstitialReady)
		{
			AdMobHelper.ShowInterstitial ();
			ShowResult ("Interstitial shown");
		}
		else
		{
			ShowResult ("Interstitial not ready");
		}
	}

	public void ShowBanner (bool show)
	{
		if (show)
			banner.Show ();
		else
			banner.Hide ();

		ShowResult (show ? "Banner shown" : "Banner hidden");
	}

	void ShowResult (string result)
	{
		if (UIManager.Instance != null)
			UIManager.Instance.ChangeResultText (result);
	}
}

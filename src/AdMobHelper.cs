/*
 * Wraps the GoogleMobileAds rewarded video and interstitial in one object kept across scenes and
 * reached only through static members. Awake loads both ads, each close event loads the next one,
 * and ShowRewardedVideo keeps its callback until the reward event arrives.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Keeps a rewarded video and an interstitial loaded and lives across scenes. A shown ad is asked
/// for again when it closes.
/// </summary>
public class AdMobHelper : MonoBehaviour
{
	private static AdMobHelper instance;
	private static Action onRewarded;

	public string rewardedVideoId = "REWARDED_VIDEO_ID";
	public string interstitialId = "INTERSTITIAL_ID";

	private InterstitialAd interstitial;

	public static bool IsRewardedVideoReady
	{
		get { return instance != null && RewardBasedVideoAd.Instance.IsLoaded (); }
	}

	public static bool IsInterstitialReady
	{
		get { return instance != null && instance.interstitial.IsLoaded (); }
	}

	void Awake ()
	{
		// Only the first instance persists. Later copies destroy themselves and return before
		// subscribing, so the shared video events are handled once.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (instance != this)
		{
			Destroy (gameObject);
			return;
		}

		RewardBasedVideoAd.Instance.OnAdRewarded += VideoRewarded;
		RewardBasedVideoAd.Instance.OnAdClosed += VideoClosed;
		RequestRewardedVideo ();

		interstitial = new InterstitialAd (interstitialId);
		interstitial.OnAdClosed += InterstitialClosed;
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	void OnDestroy ()
	{
		if (instance != this)
			return;

		RewardBasedVideoAd.Instance.OnAdRewarded -= VideoRewarded;
		RewardBasedVideoAd.Instance.OnAdClosed -= VideoClosed;
	}

	/// <summary>
	/// rewarded runs once the video reports its reward.
	/// </summary>
	public static void ShowRewardedVideo (Action rewarded)
	{
		// With no video loaded, the callback is dropped and never runs.
		if (!IsRewardedVideoReady)
			return;

		onRewarded = rewarded;
		RewardBasedVideoAd.Instance.Show ();
	}

	public static void ShowInterstitial ()
	{
		if (IsInterstitialReady)
			instance.interstitial.Show ();
	}

	void RequestRewardedVideo ()
	{
		RewardBasedVideoAd.Instance.LoadAd (new AdRequest.Builder ().Build (), rewardedVideoId);
	}

	void VideoRewarded (object sender, Reward reward)
	{
		// Cleared before invoking, so one show pays out at most once, and a reward with no new
		// show does nothing.
		Action rewarded = onRewarded;
		onRewarded = null;
		if (rewarded != null)
			rewarded ();
	}

	void VideoClosed (object sender, EventArgs args)
	{
		RequestRewardedVideo ();
	}

	void InterstitialClosed (object sender, EventArgs args)
	{
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}
}

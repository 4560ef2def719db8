// Stand-in for the Google Mobile Ads plug-in: an ad is loaded one second after it is asked for;
// showing a rewarded video reports the reward and closes it; showing an interstitial closes it;
// a banner shows or hides. A shown ad must be asked for again. Each prints one line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	/// <summary>The loading and showing that every kind of ad shares.</summary>
	public abstract class Ad
	{
		bool loaded, asked;

		public event EventHandler<EventArgs> OnAdClosed;

		protected abstract string Kind { get; }

		public bool IsLoaded() { return loaded; }

		protected void Load()
		{
			if (asked || loaded) return;
			asked = true;
			Engine.After(1f, () =>
			{
				asked = false;
				loaded = true;
				Console.WriteLine("Ad loaded: " + Kind);
			});
		}

		/// <summary>False, and nothing shown, while no ad is loaded.</summary>
		protected bool TakeLoaded()
		{
			if (!loaded) return false;
			loaded = false;
			return true;
		}

		protected void Close() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
	}

	public class RewardBasedVideoAd : Ad
	{
		static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

		internal static void EndSession() { instance = null; }

		public event EventHandler<Reward> OnAdRewarded;

		protected override string Kind { get { return "rewarded video"; } }

		public void LoadAd(AdRequest request, string adUnitId) { Load(); }

		public void Show()
		{
			if (!TakeLoaded()) return;
			Console.WriteLine("Ad shown: rewarded video, reward given");
			OnAdRewarded?.Invoke(this, new Reward());
			Close();
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) { }

		protected override string Kind { get { return "interstitial"; } }

		public void LoadAd(AdRequest request) { Load(); }

		public void Show()
		{
			if (!TakeLoaded()) return;
			Console.WriteLine("Ad shown: interstitial");
			Close();
		}
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }

		protected override string Kind { get { return "banner"; } }

		public void LoadAd(AdRequest request) { Load(); }
		public void Show() { Console.WriteLine("Ad banner shown"); }
		public void Hide() { Console.WriteLine("Ad banner hidden"); }
	}
}

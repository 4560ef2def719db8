/*
 * Declares an ad loader that takes an AdRequest and reports a failure or a loaded custom native ad
 * through events.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public interface IAdLoaderClient
	{
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
		void LoadAd (AdRequest request);
}
}

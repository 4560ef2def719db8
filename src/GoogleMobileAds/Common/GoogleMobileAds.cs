/*
 * Declares an ads client interface that takes an app ID, plus gender and native ad type enums.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public interface IMobileAdsClient
	{
		void Initialize (string appId);
}
}

namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
	
public enum NativeAdType
	{
		CustomTemplate
	}
}

/*
 * Declares access to a custom native ad's template ID, to its assets as text or image bytes by
 * key, and to click and impression reporting.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId ();
		byte[] GetImageByteArray (string key);
		List<string> GetAvailableAssetNames ();
		string GetText (string key);
		void PerformClick (string assetName);
		void RecordImpression ();
}
}

// Stand-in for the mobile ad service (GoogleMobileAds, an ad service, not rebuilt): LoadAd gives a
// blank interstitial, Show writes one line saying it was shown and uses it up.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { Console.WriteLine("ads initialised"); }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly string m_adUnitId;
		bool m_loaded;
		public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { m_loaded = true; }
		public bool IsLoaded() => m_loaded;

		public void Show()
		{
			if (!m_loaded) return;
			m_loaded = false;
			Console.WriteLine("interstitial shown: " + m_adUnitId);
		}
	}

	/// <summary>A native ad type that the event arguments name; nothing here loads one.</summary>
	public class CustomNativeTemplateAd { }
}

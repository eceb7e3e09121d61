// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api: AdMob banner and interstitial ads).
// Nothing is fetched: loading succeeds at once and showing prints a line through Engine.Print.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(50);

		private AdSize(int height)
		{
			Height = height;
		}

		public int Height { get; private set; }
	}

	public enum AdPosition
	{
		Top
	}

	// A loaded banner is on screen until Hide.
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Engine.Print("ad banner shown");
		}

		public void Show()
		{
			Engine.Print("ad banner shown");
		}

		public void Hide()
		{
			Engine.Print("ad banner hidden");
		}
	}

	// Loaded by LoadAd; an interstitial is shown once.
	public class InterstitialAd
	{
		private bool FLoaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			FLoaded = true;
		}

		public bool IsLoaded()
		{
			return FLoaded;
		}

		public void Show()
		{
			if (FLoaded == false) return;
			FLoaded = false;
			Engine.Print("ad interstitial shown");
		}
	}
}

// Stand-in for the AdMob plugin (GoogleMobileAds.Api): plain, no network. A load makes one ad ready; a show
// uses it up, counts it and raises AdClosed.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		/// <summary>For the host to read: the banner on screen.</summary>
		public static BannerView shown;
		public readonly AdPosition position;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }
		public void LoadAd(AdRequest request) { shown = this; }
		public void Destroy() { if (shown == this) shown = null; }
	}

	public class InterstitialAd
	{
		/// <summary>For the host to read: interstitials shown.</summary>
		public static int shownCount;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			shownCount++;
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}

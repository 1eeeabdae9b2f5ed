// Stand-in for the AdBuddiz SDK (AdBuddizBinding, AdBuddizManager): plain, no network. CacheAds makes one ad
// ready; ShowAd uses it up, counts it and raises AdBuddizManager.didHideAd.
using System;

public static class AdBuddizBinding
{
	public enum ABLogLevel { Info, Error, Silent }

	static bool cached;
	/// <summary>For the host to read: ads shown.</summary>
	public static int shown;

	public static void SetLogLevel(ABLogLevel level) { }
	public static void SetAndroidPublisherKey(string publisherKey) { }
	public static void CacheAds() { cached = true; }
	public static bool IsReadyToShowAd() { return cached; }

	public static void ShowAd()
	{
		if (!cached)
			return;
		cached = false;
		shown++;
		AdBuddizManager.Hidden();
	}

	internal static void Reset()
	{
		cached = false;
		shown = 0;
		AdBuddizManager.Reset();
	}
}

public class AdBuddizManager
{
	public static event Action didHideAd;
	internal static void Hidden() { didHideAd?.Invoke(); }
	internal static void Reset() { didHideAd = null; }
}

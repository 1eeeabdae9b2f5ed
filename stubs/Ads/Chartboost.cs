// Stand-in for the Chartboost SDK: plain, no network. A cache makes one interstitial ready; a show uses it up,
// counts it and raises didCloseInterstitial.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		static bool cached;
		/// <summary>For the host to read: interstitials shown.</summary>
		public static int shown;
		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial;

		public static void cacheInterstitial(CBLocation location) { cached = true; }
		public static bool hasInterstitial(CBLocation location) { return cached; }

		public static void showInterstitial(CBLocation location)
		{
			if (!cached)
				return;
			cached = false;
			shown++;
			didCloseInterstitial?.Invoke(location);
		}

		internal static void Reset()
		{
			cached = false;
			shown = 0;
			didDismissInterstitial = didCloseInterstitial = null;
		}
	}
}

// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): plain, no network. Initialize makes one ad
// ready; Show uses it up, counts it and hands the result to the options' resultCallback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool ready;
		/// <summary>For the host to read: ads shown.</summary>
		public static int shown;

		public static void Initialize(string appId) { ready = true; }
		public static bool isReady() { return ready; }

		public static void Show(string zoneId, ShowOptions options)
		{
			if (!ready)
				return;
			ready = false;
			shown++;
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}

		internal static void Reset() { ready = false; shown = 0; }
	}
}

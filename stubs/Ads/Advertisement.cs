// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): plain, no network. Initialize makes one ad
// ready; Show uses it up and counts it.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool ready;
		/// <summary>For the host to read: ads shown.</summary>
		public static int shown;

		public static void Initialize(string appId) { ready = true; }
		public static bool isReady() { return ready; }

		public static void Show()
		{
			if (ready)
				shown++;
			ready = false;
		}

		internal static void Reset() { ready = false; shown = 0; }
	}
}

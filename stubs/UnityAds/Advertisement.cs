// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): no ads on this machine; Initialize records the game id.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>False here: ads are not supported on this machine. A test may set it.</summary>
		public static bool isSupported = false;
		public static bool allowPrecache;

		/// <summary>The game id given to Initialize, or null before it.</summary>
		public static string gameId { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			gameId = appId;
			Debug.Log("Advertisement initialized: " + appId + (testMode ? " (test mode)" : ""));
		}
	}
}

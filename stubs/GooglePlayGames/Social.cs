// Stand-in for UnityEngine.Social with Google Play Games behind it: a local player who signs in at once, leaderboards kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Social
	{
		static readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();

		/// <summary>The best score reported to each leaderboard, by leaderboard id.</summary>
		public static IReadOnlyDictionary<string, long> scores { get { return best; } }

		/// <summary>Keeps score on board if it beats the board's best; fails when the player is not signed in.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok && (!best.TryGetValue(board, out var old) || score > old)) best[board] = score;
			if (callback != null) callback(ok);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards" + (best.Count == 0 ? ": none" : ""));
			foreach (var pair in best.OrderBy(p => p.Key, StringComparer.Ordinal))
				Debug.Log("  " + pair.Key + ": " + pair.Value + " (" + localUser.userName + ")");
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The player on this machine.</summary>
	public class LocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get; private set; } = "";

		/// <summary>Signs the local player in at once and answers true.</summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			userName = Environment.UserName;
			if (string.IsNullOrEmpty(userName)) userName = "Player";
			if (callback != null) callback(true);
		}
	}
}

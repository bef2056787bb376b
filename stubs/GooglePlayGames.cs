// Stand-in for the Play Games plug-in (GooglePlayGames), not the service: sign-in succeeds while it is the active
// social platform, and the leaderboard keeps each board's best score posted while signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance = new();
		bool signedIn;
		Dictionary<string, long> best = new();

		public static PlayGamesPlatform Activate() => Social.Active = Instance;
		public void Authenticate(Action<bool> callback) => callback(signedIn = Social.Active == this);
		public void ReportScore(long score, string board, Action<bool> callback) {
			if(signedIn)
				best[board] = Math.Max(score, best.GetValueOrDefault(board));
			callback(signedIn);
		}
		public void ShowLeaderboardUI(string board) => Debug.Log("leaderboard " + board + ": " + best.GetValueOrDefault(board));
	}
}

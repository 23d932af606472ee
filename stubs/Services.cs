// Stand-ins for the outside services that the game calls: GameAnalytics (GA), Google Play Games,
// the Facebook SDK and the Reporter log viewer. What a service would receive is written to
// standard output, one line each.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GA {
	public static readonly GA API = new GA();
	public GA Design => this;
	public void NewEvent(string eventName, float? eventValue = null) => Console.WriteLine(("GA: " + eventName + " " + eventValue).TrimEnd());
}

// Collects what Debug.Log logs; OnGUIDraw writes what came since its last draw.
public class Reporter : MonoBehaviour {
	readonly List<string> lines = new List<string>();
	void Awake() => Application.logMessageReceived += lines.Add;
	void OnDestroy() => Application.logMessageReceived -= lines.Add;
	public void OnGUIDraw() {
		foreach (string line in lines) Console.WriteLine("log: " + line);
		lines.Clear();
	}
}

namespace GooglePlayGames {
	// Sign-in succeeds; each leaderboard keeps its best reported score.
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		readonly Dictionary<string, long> best = new Dictionary<string, long>();
		bool signedIn;

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}
		public ILocalUser localUser => this;
		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			callback(true);
		}
		public void ReportScore(long score, string board, Action<bool> callback) {
			if (signedIn) best[board] = Math.Max(score, best.GetValueOrDefault(board));
			callback(signedIn);
		}
		public void ShowLeaderboardUI(string board) => Console.WriteLine("leaderboard " + board + ": " + best.GetValueOrDefault(board));
	}
}

namespace Facebook {
	// Login succeeds unless loginFails is set; a feed post is written out.
	public static class FB {
		public static bool IsLoggedIn, loginFails;
		public static void Login(string scope, Action<bool> callback) {
			IsLoggedIn = !loginFails;
			callback(IsLoggedIn);
		}
		public static void Feed(string caption) => Console.WriteLine("facebook: " + caption);
	}
}

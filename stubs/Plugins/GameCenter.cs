// Stands in for the sign-in and leaderboard service (Game Center): keeps the best score sent per leaderboard.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenter
{
	static Dictionary<string, long> best = new Dictionary<string, long>();

	static GameCenter()
	{
		Host.OnReset += best.Clear;
	}

	public static void Authenticate()
	{
		// Sign-in always succeeds at once here; the real service may prompt the player or fail.
		Host.Print("GameCenter Authenticate: player signed in");
	}

	public static void ShowLeaderboards()
	{
		List<string> scores = new List<string>();
		foreach (KeyValuePair<string, long> pair in best)
			scores.Add(pair.Key + " " + pair.Value);
		Host.Print("GameCenter ShowLeaderboards: " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores)));
	}

	public static void ShowAchievements()
	{
		Host.Print("GameCenter ShowAchievements: none earned");
	}

	public static void ReportScore(long score, string leaderboardId)
	{
		long old;
		if (!best.TryGetValue(leaderboardId, out old) || score > old)
			best[leaderboardId] = score;
		Host.Print("GameCenter ReportScore " + score + " to " + leaderboardId + " (best " + best[leaderboardId] + ")");
	}
}

// Stands in for the game-services plug-in (achievements, leaderboards): the player is not signed in; progress and scores are only recorded.
using System.Collections.Generic;
using UnityEngine;

public class GameServices
{
	public readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();
	public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();

	public bool IsSignedIn
	{
		get { return false; }
	}

	public void ReportAchievement(string id, float percent)
	{
		float best;
		Achievements.TryGetValue(id, out best);
		Achievements[id] = Mathf.Max(best, percent);
	}

	public void ReportScore(string board, int score)
	{
		int best;
		Scores.TryGetValue(board, out best);
		Scores[board] = Mathf.Max(best, score);
	}

	public void Show(string what)
	{
		Debug.Log("Game services: not signed in, cannot show " + what);
	}
}

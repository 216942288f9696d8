using UnityEngine;

/// <summary>
/// Achievements and the leaderboard, through the engine's social API.
/// </summary>
public class PlayServiceUtilScript
{
	private const string leaderboardId = "leaderboard_achieved_level";

	public static void reportAchievement(string id){
		Social.ReportProgress (id, 100, (bool success) => {
			Debug.Log ("achievement " + id + " reported: " + success);
		});
	}

	public static void submitScore(int score){
		Social.ReportScore (score, leaderboardId, (bool success) => {
			Debug.Log ("score " + score + " submitted: " + success);
		});
	}
}

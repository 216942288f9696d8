using UnityEngine;

/// <summary>
/// Asks the player once to rate the game on its store page.
/// </summary>
public class RateUsUtil
{
	public static bool isRatingDone(){
		return PlayerPrefs.GetInt ("rate_us_done") > 0;
	}

	public static void showDialog(){
		PlayerPrefs.SetInt ("rate_us_done", 1);
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}
}

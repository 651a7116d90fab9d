using UnityEngine;

/// <summary>
/// The player's rewards and flags.
/// </summary>
public class PlayerData
{
	/// <summary>
	/// The daily task's prize for each day in a row: coins when positive, gems when negative.
	/// </summary>
	public static int[] DailyRewards = { 200, 300, -5, 500, 750, -10, 1000 };

	public static bool ShowingNewDailyMissionTag
	{
		get
		{
			return PlayerPrefs.GetInt("ShowingNewDailyMissionTag") > 0;
		}
		set
		{
			PlayerPrefs.SetInt("ShowingNewDailyMissionTag", value ? 1 : 0);
		}
	}
}

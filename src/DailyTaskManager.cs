using System;
using UnityEngine;

/// <summary>
/// The daily word task: today's word, how many of its letters are collected and how many days in a row
/// are completed, all kept in PlayerPrefs.
/// </summary>
public class DailyTaskManager
{
	public static DailyTaskManager Manager = new DailyTaskManager();
	public string[] Words = { "RUN", "JUMP", "ROCKET", "HELMET", "GEMS", "COINS", "STUNT" };

	public bool WordAvailable
	{
		get
		{
			return PlayerPrefs.GetInt("DailyLetters") < GetCurrentWord().Length;
		}
	}

	public void CheckForWordReset()
	{
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		if (PlayerPrefs.GetString("DailyDate") != today)
		{
			PlayerPrefs.SetString("DailyDate", today);
			// Counting days rather than picking at random, so that one day's word is never the next day's too.
			PlayerPrefs.SetString("DailyWord", Words[DateTime.Today.Ticks / TimeSpan.TicksPerDay % Words.Length]);
			PlayerPrefs.SetInt("DailyLetters", 0);
			if (GetTotalDaysCompleted() >= PlayerData.DailyRewards.Length)
			{
				PlayerPrefs.SetInt("DailyDaysCompleted", 0);
			}
		}
	}

	public string GetCurrentWord()
	{
		return PlayerPrefs.GetString("DailyWord");
	}

	/// <summary>
	/// The word with the letters not yet collected as spaces.
	/// </summary>
	public string GetCurrentProgress()
	{
		string word = GetCurrentWord();
		return word.Substring(0, PlayerPrefs.GetInt("DailyLetters")).PadRight(word.Length);
	}

	public int GetTotalDaysCompleted()
	{
		return PlayerPrefs.GetInt("DailyDaysCompleted");
	}

	/// <summary>
	/// The next prize's index, which stays on the last tier once all are completed.
	/// </summary>
	public int GetDaysCompleted()
	{
		return Math.Min(GetTotalDaysCompleted(), PlayerData.DailyRewards.Length - 1);
	}
}

// Stand-ins for Google's services, which are not rebuilt: Analytics, the ads SDK's consent and Play Games.
// Each keeps and logs what it was told.
using System.Collections;
using UnityEngine;

/// <summary>
/// Analytics: keeps the last event.
/// </summary>
public class GoogleAnalytics
{
	public static GoogleAnalytics Instance = new GoogleAnalytics();
	public string LastEvent;

	public void LogEvent(string category, string action, string label, long value)
	{
		LastEvent = category + "/" + action + "/" + label + "/" + value;
		Debug.Log("Analytics: " + LastEvent);
	}
}

/// <summary>
/// The ads SDK.
/// </summary>
public class AVAndroidInterface
{
	/// <summary>
	/// Whether personalised ads may be shown; null until the game tells it.
	/// </summary>
	public static class Consent
	{
		public static bool? Given;

		public static void SetConsent(bool allowed)
		{
			Given = allowed;
			Debug.Log("Ads consent: " + allowed);
		}
	}
}

/// <summary>
/// Play Games: sign-in succeeds a second of game time after it starts.
/// </summary>
public class AVGooglePlayInterface
{
	public static bool SignedIn;
	public static int AchievementsShown;

	public static bool IsSignedIn()
	{
		return SignedIn;
	}

	public static void SignIn()
	{
		Debug.Log("Play Games: signing in");
		PlayerLoop.StartCoroutine(FinishSignIn());
	}

	static IEnumerator FinishSignIn()
	{
		yield return new WaitForSeconds(1);
		SignedIn = true;
	}

	public static void ShowAchievements()
	{
		AchievementsShown++;
		Debug.Log("Play Games: achievements shown");
	}
}

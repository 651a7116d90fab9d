using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The menus share the engine stand-in's statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays what each menu does through the example's scene, as a player would.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Each test gets its own instance, so the lookup answer file is never shared.
	/// </summary>
	string answer = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	Scene scene;
	MenuConsent consent => (MenuConsent)scene.Menus["consent"];
	MenuDailyTask daily => (MenuDailyTask)scene.Menus["daily"];
	MenuDaredevilPopup popup => (MenuDaredevilPopup)scene.Menus["daredevil"];

	/// <summary>
	/// The default answer puts the player in the area. Passing null writes no file, so the lookup
	/// fails.
	/// </summary>
	void Load(string answerJson = "{\"is_request_in_eea_or_unknown\": true}")
	{
		// A fresh prefs file per load keeps saved consent and daily progress from carrying over.
		// The statics below are reset for the same reason.
		PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AVGooglePlayInterface.SignedIn = false;
		AVGooglePlayInterface.AchievementsShown = 0;
		AVAndroidInterface.Consent.Given = null;
		if (answerJson != null) File.WriteAllText(answer, answerJson);
		// A file URI lets the consent lookup read the answer written above.
		scene = new Scene(new Uri(answer).AbsoluteUri);
	}

	void Progress(DateTime day, string word, int letters, int days)
	{
		PlayerPrefs.SetString("DailyDate", day.ToString("yyyy-MM-dd"));
		PlayerPrefs.SetString("DailyWord", word);
		PlayerPrefs.SetInt("DailyLetters", letters);
		PlayerPrefs.SetInt("DailyDaysCompleted", days);
	}

	[Fact]
	public void ConsentSlidesInAndMovesTheCamera()
	{
		Load();
		Vector3 home = consent.Holder.transform.localPosition;
		scene.Play("open consent");
		// After one frame the panel is still more than 2.9 to the right of its home, sliding in.
		Assert.True(consent.Holder.transform.localPosition.x > home.x + 2.9f);
		scene.Play("wait 1");
		Assert.Equal(home, consent.Holder.transform.localPosition);
		Assert.Equal(scene.Find("OptionsView").transform.localPosition, scene.Find("MenuCamera").transform.localPosition);
	}

	[Fact]
	public void DisagreeIsStoredToldAndPops()
	{
		Load();
		scene.Play("open consent");
		scene.Play("wait 1");
		scene.Play("tap Disagree");
		scene.Play("wait 1");
		Assert.True(MenuConsent.hasPickedConsent);
		Assert.False(MenuConsent.personalisedAdsAllowed);
		Assert.False(AVAndroidInterface.Consent.Given);
		Assert.False(consent.IsPanelShowing());
	}

	[Fact]
	public void ConsentIgnoresTapsWhileSlidingAndTheBackKey()
	{
		Load();
		scene.Play("open consent");
		// The tap and the key come while the panel is sliding, so neither counts.
		scene.Play("tap Agree");
		scene.Play("back");
		scene.Play("wait 1");
		Assert.False(MenuConsent.hasPickedConsent);
		Assert.True(consent.IsPanelShowing());
		scene.Play("tap Agree");
		// Only the first pick counts, so the Disagree tap changes nothing.
		scene.Play("tap Disagree");
		scene.Play("wait 1");
		Assert.True(MenuConsent.personalisedAdsAllowed);
	}

	[Fact]
	public void LookupOutsideTheAreaGrantsConsent()
	{
		// An answer without the flag counts as outside the area.
		Load("{}");
		Assert.False(MenuConsent.isInEEAOrUnknown);
		Assert.True(MenuConsent.hasPickedConsent);
		Assert.True(MenuConsent.personalisedAdsAllowed);
	}

	[Fact]
	public void LookupRetriesAFailedRequestOnlyWhileReachable()
	{
		Load(null);
		File.WriteAllText(answer, "{}");
		// The answer now exists, but no retry happens while the network is unreachable. Once it is
		// reachable, one comes within 30 seconds.
		Application.internetReachability = NetworkReachability.NotReachable;
		scene.Play("wait 31");
		Assert.False(MenuConsent.hasPickedConsent);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		scene.Play("wait 30");
		Assert.True(MenuConsent.hasPickedConsent);
	}

	[Fact]
	public void DailyTaskShowsTiersPrizeAndWord()
	{
		Load();
		// Two letters and two days done: the first two panels are ticked, the word shows as "RO"
		// padded to six, and the next prize is gems.
		Progress(DateTime.Today, "ROCKET", 2, 2);
		PlayerData.ShowingNewDailyMissionTag = true;
		scene.Play("open daily");
		Assert.Equal("300 COINS", daily.TaskPanels[1].Prize.text);
		Assert.Equal("5 GEMS", daily.TaskPanels[2].Prize.text);
		Assert.True(daily.TaskPanels[1].CompleteTick.activeSelf);
		Assert.False(daily.TaskPanels[2].CompleteTick.activeSelf);
		Assert.Equal("WIN 5", daily.Prize.text);
		Assert.True(daily.PrizeGem.activeSelf);
		Assert.False(daily.PrizeCoin.activeSelf);
		Assert.Equal("ROCKET", daily.WODOutline.text);
		Assert.Equal("RO    ", daily.WOD.text);
		Assert.Equal(-0.3f, daily.WOD.transform.localPosition.x, 3);
		Assert.False(PlayerData.ShowingNewDailyMissionTag);
	}

	[Fact]
	public void DailyTaskCompletesThenStartsOverOnANewDay()
	{
		Load();
		Progress(DateTime.Today, "RUN", 3, 7);
		scene.Play("open daily");
		Assert.True(daily.DayCompleteHolder.activeSelf);
		Assert.True(daily.TaskPanels[6].CompleteTick.activeSelf);
		Assert.Equal("WIN 1000", daily.Prize.text);
		scene.Play("back");
		scene.Play("wait 1");
		// A finished week dated yesterday starts over with a fresh, blank word from the list and
		// no ticks.
		Progress(DateTime.Today.AddDays(-1), "XYZ", 3, 7);
		scene.Play("open daily");
		Assert.Contains(daily.WODOutline.text, DailyTaskManager.Manager.Words);
		Assert.Equal(new string(' ', daily.WODOutline.text.Length), daily.WOD.text);
		Assert.True(daily.WODHolder.activeSelf);
		Assert.False(daily.TaskPanels[0].CompleteTick.activeSelf);
		Assert.Equal("WIN 200", daily.Prize.text);
	}

	[Fact]
	public void CountdownShowsTheTimeToMidnight()
	{
		Load();
		scene.Play("open daily");
		// The label is redrawn when the second changes, so it can take a real second to appear.
		for (int i = 0; i < 20 && daily.TimeRemainingLabel.text == ""; i++)
		{
			Thread.Sleep(100);
			scene.Play("wait 0");
		}
		TimeSpan left = TimeSpan.ParseExact(daily.TimeRemainingLabel.text, "hh\\:mm\\:ss", null);
		// The range allows for the lag between drawing the label and reading the clock.
		Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - left).TotalSeconds, -1, 3);
	}

	[Fact]
	public void DailyBackPopsAndMissionsOpensTheMissionsMenu()
	{
		Load();
		Vector3 home = daily.BackButtonObject.transform.localPosition;
		scene.Play("open daily");
		scene.Play("wait 1");
		scene.Play("back");
		scene.Play("wait 1");
		// Leaving slides the back button down by 10.
		Assert.Equal(home.y - 10, daily.BackButtonObject.transform.localPosition.y);
		Assert.False(daily.IsPanelShowing());
		scene.Play("open daily");
		scene.Play("wait 1");
		scene.Play("tap MissionsButton");
		scene.Play("wait 1");
		Assert.False(daily.IsPanelShowing());
		// Missions replaces the daily menu on the stack instead of going on top of it.
		Assert.Equal(new[] { NMenuManager.Manager.MissionsMenu }, NMenuManager.Manager.Menus);
		Assert.True(NMenuManager.Manager.MissionsMenu.IsPanelShowing());
	}

	[Fact]
	public void AchievementsOpenOnceSignedIn()
	{
		Load();
		scene.Play("open daily");
		scene.Play("tap Achievements");
		// Signed out, the first tap only starts sign-in. Achievements open once it completes, and
		// the next tap opens them at once.
		Assert.Equal(0, AVGooglePlayInterface.AchievementsShown);
		scene.Play("wait 2");
		Assert.Equal(1, AVGooglePlayInterface.AchievementsShown);
		scene.Play("tap Achievements");
		Assert.Equal(2, AVGooglePlayInterface.AchievementsShown);
	}

	[Fact]
	public void LeavingTheDailyTaskDropsThePendingAchievements()
	{
		Load();
		scene.Play("open daily");
		scene.Play("wait 1");
		scene.Play("tap Achievements");
		// Going back before sign-in completes drops the pending request, though sign-in still
		// finishes.
		scene.Play("back");
		scene.Play("wait 2");
		scene.Play("open daily");
		scene.Play("wait 1");
		Assert.True(AVGooglePlayInterface.IsSignedIn());
		Assert.Equal(0, AVGooglePlayInterface.AchievementsShown);
	}

	[Fact]
	public void PremiumPopupScalesInShowsThePriceLogsBuyAndCloses()
	{
		Load();
		scene.Play("price $4.99");
		scene.Play("open daredevil");
		// The popup opens scaled almost to nothing and grows to full size within a second.
		Assert.True(popup.Holder.transform.localScale.x < 0.1f);
		scene.Play("wait 1");
		Assert.Equal(new Vector3(1, 1, 1), popup.Holder.transform.localScale);
		Assert.Equal("$4.99", popup.PriceFront.text);
		Assert.Equal("$4.99", popup.PriceBack.text);
		scene.Play("tap BuyButton");
		Assert.StartsWith("Resource Pack/Buy/", GoogleAnalytics.Instance.LastEvent);
		scene.Play("tap CloseButton");
		// Close starts the scale-out. The popup counts as showing until that finishes.
		Assert.True(popup.IsPanelShowing());
		scene.Play("wait 1");
		Assert.Equal(Vector3.zero, popup.Holder.transform.localScale);
		Assert.False(popup.IsPanelShowing());
	}

	[Fact]
	public void PremiumPopupKeepsItsLabelWithoutAPriceAndIgnoresCloseWhileScaling()
	{
		Load();
		// An empty price leaves the label's own text in place, and the close tap during scale-in
		// is ignored.
		scene.Play("price ");
		popup.PriceFront.text = "BUY";
		scene.Play("open daredevil");
		scene.Play("tap CloseButton");
		scene.Play("wait 1");
		Assert.Equal("BUY", popup.PriceFront.text);
		Assert.True(popup.IsPanelShowing());
	}
}

/*
 * Shows the daily-task menu: a row of reward panels, the prize for the current day, the
 * word-of-the-day progress and a countdown to local midnight. Show refreshes all of these from
 * DailyTaskManager and PlayerData, then slides five parts in from off screen. AnimatedHide slides
 * them back and then runs a callback that pops the menu or switches to the missions menu.
 * AnimatingMenu blocks the back and missions buttons during either slide. Update redraws the
 * countdown once per second and opens achievements once a sign-in started from this menu
 * completes.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuDailyTask : IMenu
{
	public tk2dUIItem BackButton;
	public tk2dUIItem MissionsButton;
	public tk2dUIItem DailyTaskButton;
	public tk2dUIItem Achievements;
	public GameObject BackButtonObject;
	public GameObject DailyTaskObject;
	public GameObject PanelObject;
	public GameObject MissionsObject;
	public GameObject AchievementsObject;

	/// <summary>
	/// One reward slot per day index. The sign of the reward picks the currency: zero or more means
	/// coins, negative means gems, and the magnitude is shown, so -5 gives "5 GEMS". The tick shows
	/// when more days are completed than the slot index, so with 2 days done, slots 0 and 1 are
	/// ticked.
	/// </summary>
	[Serializable]
	public class TaskPanel
	{
		public tk2dTextMesh Prize;
		public GameObject CompleteTick;

		public void UpdateInfo(int pos)
		{
			int val = PlayerData.DailyRewards[pos];

			string currency = " COINS";
			if(val < 0) currency = " GEMS";

			Prize.text = Math.Abs(val) + currency;

			if(DailyTaskManager.Manager.GetTotalDaysCompleted() > pos)
			{
				CompleteTick.SetActive(true);
			}
			else
			{
				CompleteTick.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Panel i reads PlayerData.DailyRewards[i], so the rewards table needs at least as many
	/// entries as there are panels.
	/// </summary>
	public TaskPanel[] TaskPanels;

	private Vector3 initialBackPosition;
	private Vector3 initialDailyTaskPosition;
	private Vector3 initialMissionPosition;
	private Vector3 initialPanelPosition;
	private Vector3 initialAchievementsPosition;

	//Achievements
	bool pressedSignIn = false;

	
	private float XOffscreenOffset = -10;
	/// <summary>
	/// Vertical distance, in local units, that the parts move off screen for the slide animations.
	/// </summary>
	private float YOffscreenOffset = 10;
	
	private float TabAX = -0.34f;
	private float TabBX = -0.11f;
	private float TabCX = 0.12f;
	private float TabDX = 0.34f;
	
	
	private Vector3 BackButtonPos = new Vector3(0.22f, 0.12f, 2.5f);
	private Vector3 TimeRemainingPos = new Vector3(0f, 0.19f, 0f);
	private Vector3 DailyTaskPos = new Vector3(0f, 0.83f, 0f);
	private Vector3 CurrentWordPos = new Vector3(0f, 0.51f, 0f);
	
	private Vector3 XOffset = new Vector3(-10, 0f, 0f);
	private Vector3 UpOffset = new Vector3(0f, 10, 0f);
	private Vector3 DownOffset = new Vector3(0f, -10, 0f);
	
	public tk2dTextMesh TimeRemainingLabel;
	
	public tk2dTextMesh	WOD;
	public tk2dTextMesh WODOutline;
	public GameObject   WODHolder;
	public GameObject	DayCompleteHolder;
	public tk2dTextMesh Prize;
	public GameObject   PrizeCoin;
	public GameObject   PrizeGem;

	
	/// <summary>
	/// Seconds component last drawn, so the label is rebuilt only when the second changes rather
	/// than every frame.
	/// </summary>
	private int m_PreviousSecond;

	private float TabEX;
	
	private bool AnimatingMenu;

	void Start()
	{
		BackButton.OnClick += BackButtonOnClick;
		DailyTaskButton.OnClick += DailyTaskButtonOnClick;
		MissionsButton.OnClick += MissionsButtonOnClick;
		
		initialBackPosition = BackButtonObject.transform.localPosition;
		initialMissionPosition = MissionsObject.transform.localPosition;
		initialDailyTaskPosition = DailyTaskObject.transform.localPosition;
		initialPanelPosition = PanelObject.transform.localPosition;
		initialAchievementsPosition = AchievementsObject.transform.localPosition;

		for(int i = 0; i < TaskPanels.Length; i++)
		{
			TaskPanels[i].UpdateInfo(i);
		}

		Achievements.OnClick += AchievementsButtonOnClick;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Time left until the next local midnight; at 21:05:30 this is 2:54:30, which is drawn as
		// "02:54:30".
		TimeSpan ts = DateTime.Today.AddDays(1)-DateTime.Now;
		
		if (ts.Seconds != m_PreviousSecond)
		{
			m_PreviousSecond = ts.Seconds;
			
			// Adds a leading zero to single-digit parts, so 7 becomes "07".
			string hours = ((ts.Hours.ToString().Length == 1)?"0":"") + ts.Hours;
			string minutes = ((ts.Minutes.ToString().Length == 1)?"0":"") + ts.Minutes;
			string seconds = ((ts.Seconds.ToString().Length == 1)?"0":"") + ts.Seconds;
			
			TimeRemainingLabel.text = hours+":"+minutes+":"+seconds;
		}

		// Finishes a sign-in started by AchievementsButtonOnClick; the flag is cleared so
		// achievements open only once per press.
		if(pressedSignIn && AVGooglePlayInterface.IsSignedIn())
		{
			AVGooglePlayInterface.ShowAchievements();
			pressedSignIn = false;
		}
	}
	
	public override void Show()
	{
		base.Show();

		// Checked before anything is read, so the panels, prize and word all reflect a new day if
		// one has begun.
		DailyTaskManager.Manager.CheckForWordReset();

		for(int i = 0; i < TaskPanels.Length; i++)
		{
			TaskPanels[i].UpdateInfo(i);
		}


		// Uses the same sign rule as TaskPanel: 500 shows "WIN 500" with the coin icon, and -10
		// shows "WIN 10" with the gem icon.
		int val = PlayerData.DailyRewards[DailyTaskManager.Manager.GetDaysCompleted()];
		Prize.text = "WIN " + Math.Abs(val);
		
		if(val >= 0)
		{
			PrizeCoin.SetActive(true);
			PrizeGem.SetActive(false);
		}
		else
		{
			PrizeCoin.SetActive(false);
			PrizeGem.SetActive(true);
		}
		
		// With no word available, the day-complete holder replaces the word display.
		if(DailyTaskManager.Manager.WordAvailable == false)
		{
			DayCompleteHolder.SetActive(true);
			WODHolder.SetActive(false);

		}
		else
		{
			DayCompleteHolder.SetActive(false);
			WODHolder.SetActive(true);

		}

		StartCoroutine(AnimatedShow());

		// Clears the new-mission tag because the player has now opened this menu.
		PlayerData.ShowingNewDailyMissionTag = false;
		
		PositionWOD();
	}
	
	/// <summary>
	/// WODOutline holds the full word and WOD holds the progress so far. Both get the same
	/// position, shifted left by half the estimated width of the full word, so the progress text
	/// overlays the outline.
	/// </summary>
	void PositionWOD()
	{
		WODOutline.text = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
		WOD.text = DailyTaskManager.Manager.GetCurrentProgress().ToUpper();
		
		WODOutline.transform.localPosition = new Vector3( -(WODOutline.GetEstimatedMeshBoundsForString( DailyTaskManager.Manager.GetCurrentWord().ToUpper() ).extents.x), WODOutline.transform.localPosition.y, WODOutline.transform.localPosition.z );
		WOD.transform.localPosition = WODOutline.transform.localPosition;
	}

	public override void StartCameraTransition()
	{
		csGranRun.Instance.ApplyCameraTransform(csGranRun.Instance.MenuCamTransforms.Missions);
	}	
	
	/// <summary>
	/// Clears the pending sign-in so that Update does not open achievements for a press made before
	/// the menu was hidden.
	/// </summary>
	public override void Hide()
	{
		pressedSignIn = false;

		base.Hide();
	}
	
	/// <summary>
	/// The panel starts above its rest position and the other four parts start below theirs. These
	/// match the AnimatedHide targets, so showing reverses hiding.
	/// </summary>
	void ResetAnimationTransforms()
	{	
		BackButtonObject.transform.localPosition = initialBackPosition + Vector3.down * YOffscreenOffset;
		MissionsObject.transform.localPosition = initialMissionPosition + Vector3.down * YOffscreenOffset;
		DailyTaskObject.transform.localPosition = initialDailyTaskPosition + Vector3.down * YOffscreenOffset;
		PanelObject.transform.localPosition = initialPanelPosition + Vector3.up * YOffscreenOffset;
		AchievementsObject.transform.localPosition = initialAchievementsPosition + Vector3.down * YOffscreenOffset;
	}
	
	IEnumerator AnimatedShow()
	{
		AnimatingMenu = true;
		
		ResetAnimationTransforms();
		
		AVUtility.TweenPositionEaseInOut(BackButtonObject, TWEEN_POSITION_TIME, initialBackPosition);
		AVUtility.TweenPositionEaseInOut(MissionsObject, TWEEN_POSITION_TIME, initialMissionPosition);
		AVUtility.TweenPositionEaseInOut(DailyTaskObject, TWEEN_POSITION_TIME, initialDailyTaskPosition);
		AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition);
		AVUtility.TweenPositionEaseInOut(AchievementsObject, TWEEN_POSITION_TIME, initialAchievementsPosition);

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		AnimatingMenu = false;
	}
	
	/// <summary>
	/// AnimatingMenu is cleared before finishAction runs, so the callback sees the buttons
	/// unblocked.
	/// </summary>
	IEnumerator AnimatedHide(Action finishAction)
	{
		AnimatingMenu = true;
		
		AVUtility.TweenPositionEaseInOut(BackButtonObject, TWEEN_POSITION_TIME, initialBackPosition + Vector3.down * YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(MissionsObject, TWEEN_POSITION_TIME, initialMissionPosition + Vector3.down * YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(DailyTaskObject, TWEEN_POSITION_TIME, initialDailyTaskPosition + Vector3.down * YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition + Vector3.up * YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(AchievementsObject, TWEEN_POSITION_TIME, initialAchievementsPosition + Vector3.down * YOffscreenOffset);

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		AnimatingMenu = false;
		
		finishAction();
	}
	
	private void BackButtonOnClick()
	{
		if(!AnimatingMenu)
		{
			GameAudioController.PlayMenuBack();

			StartCoroutine(AnimatedHide(()=>{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	/// <summary>
	/// Pops this menu first, then displays the missions menu, so the missions menu is pushed in its
	/// place.
	/// </summary>
	private void MissionsButtonOnClick()
	{
		if(!AnimatingMenu)
		{
			StartCoroutine(AnimatedHide(()=>{
				NMenuManager.Manager.PopMenu();
				NMenuManager.Manager.DisplayMissionsMenu();
			}));
		}
	}

	/// <summary>
	/// When not signed in, this starts sign-in and sets pressedSignIn, so Update opens achievements
	/// once sign-in succeeds.
	/// </summary>
	private void AchievementsButtonOnClick()
	{
		if(AVGooglePlayInterface.IsSignedIn())
		{
			AVGooglePlayInterface.ShowAchievements();
		}
		else
		{
			AVGooglePlayInterface.SignIn();
			pressedSignIn = true;
		}
	}
	
	private void DailyTaskButtonOnClick()
	{
	
	}
	
	/// <summary>
	/// The hardware back button takes the same guarded path as the on-screen back button.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
}

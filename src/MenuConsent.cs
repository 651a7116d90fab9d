/*
 * Asks the player whether personalised ads may be shown, and stores the answer in PlayerPrefs. On
 * Awake a coroutine polls the config URL every 30 seconds, while the network is reachable, until
 * one response parses. If that response reports the request as outside the EEA-or-unknown set,
 * consent is recorded without asking. Show slides Holder in from the side, and the Agree and
 * Disagree buttons record the choice through SetPersonalisedAdsStatus, slide Holder back out and
 * then pop the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class MenuConsent : IMenu
{
	public static bool isInEEAOrUnknown = false;
	/// <summary>
	/// The ad config server; a run points it at this machine.
	/// </summary>
	public string URL = "https://adservice.google.com/getconfig/pubvendors";
	public GameObject Holder;
	public tk2dUIItem Agree;
	public tk2dUIItem Disagree;
	/// <summary>
	/// Offset added to the rest position to put the panel off screen; Show and AnimatedHide both
	/// use it.
	/// </summary>
	private Vector3 OffscreenStartPos = new Vector3(3, 0, 0);
	private Vector3 OrigHolderPos;
	private bool m_Animating;
	
	/// <summary>
	/// Stored as an int key in PlayerPrefs, so the answer persists between sessions; a missing key
	/// reads as 0 and so as false.
	/// </summary>
	[HideInInspector]
	public static bool hasPickedConsent
	{
		get
		{
			return PlayerPrefs.GetInt("hasPickedConsent", 0) > 0;
		}
		set
		{
			PlayerPrefs.SetInt("hasPickedConsent", value ? 1 : 0);	
		}
	}	
	
	[HideInInspector]
	public static bool personalisedAdsAllowed
	{
		get
		{
			return PlayerPrefs.GetInt("personalisedAdsAllowed", 0) > 0;
		}
		set
		{
			PlayerPrefs.SetInt("personalisedAdsAllowed", value ? 1 : 0);	
		}
	}
	
	bool downloadedEEALocation = false;
	
    void Start()
	{
		OrigHolderPos = Holder.transform.localPosition;
		Agree.OnClick += AgreeOnClick;
		Disagree.OnClick += DisagreeOnClick;
    }
	
	void Awake()
	{
		StartCoroutine(PeriodicallyTryGettingEEALocation());
	}
	
	IEnumerator PeriodicallyTryGettingEEALocation()
	{
		// Each pass starts a separate request without waiting for it, so a successful
		// CheckIsInEEAOrUnknown ends the loop at the next check, up to 30 seconds later.
		while(!downloadedEEALocation)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				StartCoroutine(CheckIsInEEAOrUnknown());
			}
			
			yield return new WaitForSeconds(30f);			
		}
	}
	
	public IEnumerator CheckIsInEEAOrUnknown()
	{	
		using WWW www = new WWW(URL);
		
		while(!www.isDone)
		{
			yield return null;
		}
		
		// On an error nothing is recorded and downloadedEEALocation stays false, so the polling
		// loop tries again.
		if(string.IsNullOrEmpty(www.error))
		{
			var json = JSON.Parse(www.text);
			bool jsonValue = json["is_request_in_eea_or_unknown"].AsBool;
			
			downloadedEEALocation = true;
			
			Debug.Log("isInEEAOrUnknown downloadedString: "+www.text);
			Debug.Log("isInEEAOrUnknown jsonValue: "+jsonValue);
			
			isInEEAOrUnknown = jsonValue;
			
			// if not in EEA, immediately set this to true
			if(!jsonValue)
			{
				SetPersonalisedAdsStatus(true);				
			}
		}
	}
	
	/// <summary>
	/// Marks the choice as made, persists it, then passes the stored value to the consent SDK
	/// wrapper.
	/// </summary>
	public void SetPersonalisedAdsStatus(bool areAllowed)
	{
		hasPickedConsent = true;
		personalisedAdsAllowed = areAllowed;
		
		AVAndroidInterface.Consent.SetConsent(personalisedAdsAllowed);
	}

    public override void Show()
    {
        base.Show();
        Holder.transform.localPosition = OrigHolderPos + OffscreenStartPos;

        StartCoroutine(AnimatedShow());
    }
	
	public override void StartCameraTransition()
	{
		csGranRun.Instance.ApplyCameraTransform(CutsceneCameraTransform.AGR2_OPTIONS);
	}
	
    IEnumerator AnimatedShow()
    {
        m_Animating = true;
		
		AVUtility.TweenPositionEaseInOut(Holder, TWEEN_POSITION_TIME, OrigHolderPos);
		
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        m_Animating = false;
    }
	
	IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		
		AVUtility.TweenPositionEaseInOut(Holder, TWEEN_POSITION_TIME, OrigHolderPos + OffscreenStartPos);
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		finishAction();
		m_Animating = false;
	}
	
	/// <summary>
	/// The m_Animating check ignores clicks during a slide, so a second click cannot record a
	/// choice again or pop the menu twice.
	/// </summary>
	void AgreeOnClick()
	{
		if (!m_Animating)
		{
			GameAudioController.PlayMenuBack();
			
			SetPersonalisedAdsStatus(true);
			
			StartCoroutine(AnimatedHide(()=>{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	void DisagreeOnClick()
	{
		if (!m_Animating)
		{
			GameAudioController.PlayMenuBack();
			
			SetPersonalisedAdsStatus(false);
			
			StartCoroutine(AnimatedHide(()=>{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	/// <summary>
	/// Left empty, so the back button does nothing while this menu is up and the player must
	/// choose.
	/// </summary>
	public override void OnBackButtonPressed()
	{
	}
}

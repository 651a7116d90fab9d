/*
 * Shows an offer popup that scales in from zero, shows the store price, and scales back to zero
 * before the menu is popped. Show sets isShowing and starts the scale-in. Close and back run the
 * scale-out only when no tween is running and IsPanelShowing holds, and the callback clears
 * isShowing before popping.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuDaredevilPopup : IMenu
{
	public tk2dUIItem CloseButton;
	public tk2dUIItem BuyButton;
		
	public GameObject Holder;	
	
	public tk2dTextMesh PriceFront;	
	public tk2dTextMesh PriceBack;
	
	public const int CoinReward = 100000;
	public const int GemReward = 70;

	public const int HelmetReward = 5;
	public const int RocketReward = 5;
	public const int HelicopterReward = 5;

    /// <summary>
    /// Index into AVAppConstants.InAppPurchases for this offer's price.
    /// </summary>
    const int daredevilInAppPos = 9;

	bool isAnimating = false;
	bool isShowing = false;

	Vector3 startScale = new Vector3(1f, 1f, 1f);

    void Start()
    {
		CloseButton.OnClick += BackButtonOnClick;
		BuyButton.OnClick += BuyButtonOnClick;
    }

    public override void Show()
    {
        base.Show();
        // Sets the scale to zero at once, so the panel is not drawn at full size before the
        // coroutine runs.
        ResetForAnimation();

        StartCoroutine(AnimatedShow());

        string price = AVAppConstants.InAppPurchases[daredevilInAppPos].Price;
        
		// An empty price keeps whatever text the meshes already hold.
		if(price != string.Empty)
		{
			PriceFront.text = price;
			PriceBack.text = PriceFront.text;
        }
		
		isShowing = true;
    }	
	
	private void PopupHide()
	{
		if(isShowing)
		{
			BackButtonOnClick();
		}
	}

    IEnumerator AnimatedShow()
    {
		isAnimating = true;
		
		ResetForAnimation();

		// Grows Holder from zero to full scale over the same 0.3 seconds the coroutine waits
		// before it unblocks the buttons.
		TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
		scaleTween.method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(0.3f);
		isAnimating = false;
    }

	private void ResetForAnimation()
	{
		Holder.transform.localScale = Vector3.zero;
	}

	public IEnumerator AnimatedHide(Action finishAction)
	{
		isAnimating = true;
		
		TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
		scaleTween.method = UITweener.Method.EaseInOut;		


		yield return new WaitForSeconds(0.3f);
		isAnimating = false;
		
		finishAction();
	}
	
	/// <summary>
	/// Only logs an analytics event.
	/// </summary>
	private void BuyButtonOnClick()
	{
		GoogleAnalytics.Instance.LogEvent("Resource Pack", "Buy", string.Empty, 1);
	}
	
	void BackButtonOnClick()
	{
		if(isAnimating == false)
		{			
			if(IsPanelShowing())
			{
				StartCoroutine(AnimatedHide(() => 
				{
					isShowing = false;
					NMenuManager.Manager.PopMenu();
				}));
			}
		}
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
}

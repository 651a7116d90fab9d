using UnityEngine;

/// <summary>
/// Base of every menu: NMenuManager shows it, hides it and hands it the back key.
/// </summary>
public class IMenu : MonoBehaviour
{
	public const float TWEEN_POSITION_TIME = 0.5f;

	public virtual void Show()
	{
		gameObject.SetActive(true);
		StartCameraTransition();
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void StartCameraTransition()
	{
	}

	public virtual void OnBackButtonPressed()
	{
		NMenuManager.Manager.PopMenu();
	}

	public bool IsPanelShowing()
	{
		return gameObject.activeSelf;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the open menus as a stack; the top one gets the back key.
/// </summary>
public class NMenuManager : MonoBehaviour
{
	public static NMenuManager Manager;
	public IMenu MissionsMenu;
	public Stack<IMenu> Menus = new Stack<IMenu>();

	void Awake()
	{
		Manager = this;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Menus.Count > 0)
		{
			Menus.Peek().OnBackButtonPressed();
		}
	}

	public void PushMenu(IMenu menu)
	{
		Menus.Push(menu);
		menu.Show();
	}

	public void PopMenu()
	{
		Menus.Pop().Hide();
	}

	public void DisplayMissionsMenu()
	{
		PushMenu(MissionsMenu);
	}
}

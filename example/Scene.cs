using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does Unity's part for the three menus: builds their scene, steps the player loop and plays host events,
/// one a line, read from stdin.
/// </summary>
public class Scene
{
	/// <summary>
	/// One step of a 60-per-second player loop. Every event ends with one such step.
	/// </summary>
	public const float FRAME = 1 / 60f;
	public List<GameObject> Objects = new List<GameObject>();
	public Dictionary<string, IMenu> Menus = new Dictionary<string, IMenu>();

	static void Main(string[] args)
	{
		// The first argument is the consent lookup URL, handed to MenuConsent.
		Scene scene = new Scene(args[0]);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			scene.Play(line);
		}
	}

	public Scene(string url)
	{
		// The loop is static and each test builds a new scene, so clearing first keeps an earlier
		// scene's objects from being stepped.
		PlayerLoop.Clear();
		NMenuManager manager = Add<NMenuManager>("NMenuManager");
		manager.MissionsMenu = Add<IMenu>("MissionsMenu");
		manager.MissionsMenu.gameObject.SetActive(false);
		csGranRun run = Add<csGranRun>("csGranRun");
		run.MenuCamera = New("MenuCamera");
		run.CutsceneTransforms = new[] { New("OptionsView").transform };
		run.MenuCamTransforms = new csGranRun.MenuCameraTransforms { Missions = New("MissionsView").transform };
		Add<GameAudioController>("GameAudioController").MenuBack = Add<AudioSource>("MenuBack");
		Menus["consent"] = Add<MenuConsent>("MenuConsent");
		Menus["daily"] = Add<MenuDailyTask>("MenuDailyTask");
		Menus["daredevil"] = Add<MenuDaredevilPopup>("MenuDaredevilPopup");
		((MenuConsent)Menus["consent"]).URL = url;
		foreach (IMenu menu in Menus.Values)
		{
			Fill(menu, "");
			// Menus start hidden and are only shown when an "open" event pushes them.
			menu.gameObject.SetActive(false);
		}
		// A zero-length step runs start-up work before the first event without moving time.
		PlayerLoop.Step(0);
	}

	GameObject New(string name)
	{
		// Each object starts somewhere else, so that every slide can be seen.
		GameObject obj = new GameObject(name);
		// With y set to the object's index, the fifth object starts at (1, 4, 0).
		obj.transform.localPosition = new Vector3(1, Objects.Count, 0);
		Objects.Add(obj);
		return obj;
	}

	T Add<T>(string name) where T : MonoBehaviour
	{
		return New(name).AddComponent<T>();
	}

	/// <summary>
	/// Gives each public field an object of its own, as the scene file does in the game.
	/// </summary>
	void Fill(object owner, string prefix)
	{
		// DeclaredOnly skips inherited fields. Fields of other types stay unset.
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(owner, New(prefix + field.Name));
			}
			else if (field.FieldType.IsSubclassOf(typeof(MonoBehaviour)))
			{
				field.SetValue(owner, New(prefix + field.Name).AddComponent(field.FieldType));
			}
			else if (field.FieldType == typeof(MenuDailyTask.TaskPanel[]))
			{
				// One panel per daily reward. Its objects are named from the field and index, so
				// the first panel's Prize becomes "TaskPanels0.Prize".
				field.SetValue(owner, PlayerData.DailyRewards.Select((reward, i) =>
				{
					MenuDailyTask.TaskPanel panel = new MenuDailyTask.TaskPanel();
					Fill(panel, field.Name + i + ".");
					return panel;
				}).ToArray());
			}
		}
	}

	public GameObject Find(string name)
	{
		// Returns the first object with that name, or null if there is none.
		return Objects.Find(o => o.name == name);
	}

	/// <summary>
	/// Plays one host event, then runs a frame.
	/// </summary>
	public void Play(string line)
	{
		// The limit of two keeps spaces inside the argument. "price " gives an empty argument, as
		// does a word on its own.
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			// An unknown menu name falls through to the default case and is reported.
			case "open" when Menus.ContainsKey(arg):
				NMenuManager.Manager.PushMenu(Menus[arg]);
				break;
			// A missing object, or one without a tk2dUIItem, also falls through to the default
			// case.
			case "tap" when Find(arg)?.GetComponent<tk2dUIItem>() is tk2dUIItem button:
				button.Tap();
				break;
			case "back":
				// This only sets the key. The frame stepped at the end of Play is what reacts to
				// it.
				Input.pressed = KeyCode.Escape;
				break;
			case "wait":
				// The count starts at one frame because the step after the switch supplies the
				// last one. "wait 1" comes to about 60 frames, and "wait 0" runs none here.
				for (float t = FRAME; t < float.Parse(arg, CultureInfo.InvariantCulture); t += FRAME)
				{
					PlayerLoop.Step(FRAME);
				}
				break;
			case "price":
				AVAppConstants.InAppPurchases[9].Price = arg;
				break;
			case "show":
				foreach (GameObject obj in Objects)
				{
					Console.WriteLine($"{obj.name} active={obj.activeSelf} position={obj.transform.localPosition} scale={obj.transform.localScale} {obj.GetComponent<tk2dTextMesh>()?.text}");
				}
				break;
			default:
				Console.WriteLine("unknown event: " + line);
				break;
		}
		// Every event advances one frame, unknown ones included.
		PlayerLoop.Step(FRAME);
	}
}

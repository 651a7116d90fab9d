using System;
using UnityEngine;

/// <summary>
/// Owns the menu camera and moves it to the view that a menu asks for.
/// </summary>
public class csGranRun : MonoBehaviour
{
	public static csGranRun Instance;
	public GameObject MenuCamera;
	/// <summary>
	/// One view for each CutsceneCameraTransform, in its order.
	/// </summary>
	public Transform[] CutsceneTransforms;
	public MenuCameraTransforms MenuCamTransforms;

	[Serializable]
	public class MenuCameraTransforms
	{
		public Transform Missions;
	}

	void Awake()
	{
		Instance = this;
	}

	public void ApplyCameraTransform(CutsceneCameraTransform view)
	{
		ApplyCameraTransform(CutsceneTransforms[(int)view]);
	}

	public void ApplyCameraTransform(Transform view)
	{
		MenuCamera.transform.localPosition = view.localPosition;
	}
}

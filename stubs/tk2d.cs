// Stand-in for 2D Toolkit's button and text mesh; nothing is drawn.
using System;
using UnityEngine;

/// <summary>
/// A button; the host taps it with Tap.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	public void Tap()
	{
		OnClick?.Invoke();
	}
}

/// <summary>
/// A line of text whose size is estimated from its character count.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
	public const float CharacterWidth = 0.1f;
	public string text = "";

	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		return new Bounds { extents = new Vector3(str.Length * CharacterWidth / 2, CharacterWidth / 2, 0) };
	}
}

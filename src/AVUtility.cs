using UnityEngine;

/// <summary>
/// Shared animation helpers.
/// </summary>
public class AVUtility
{
	public static void TweenPositionEaseInOut(GameObject obj, float time, Vector3 position)
	{
		TweenPosition.Begin(obj, time, position).method = UITweener.Method.EaseInOut;
	}
}

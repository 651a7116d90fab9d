// Stand-in for NGUI's tweeners: they ease the object's transform over time in the player loop.
using UnityEngine;

/// <summary>
/// Eases one value of the transform from where it is to a target over a duration of game time.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseInOut
	}

	public Method method;
	float startTime, duration;
	Vector3 from, to;
	bool playing;

	protected abstract Vector3 value { get; set; }

	protected static T Begin<T>(GameObject go, float duration, Vector3 to) where T : UITweener
	{
		// A running tween of the same kind is taken over, so the newest target wins.
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.startTime = Time.time;
		tween.duration = duration;
		tween.from = tween.value;
		tween.to = to;
		tween.playing = true;
		return tween;
	}

	void Update()
	{
		if (!playing) return;
		playing = Time.time < startTime + duration;
		float f = playing ? (Time.time - startTime) / duration : 1;
		if (method == Method.EaseInOut) f = f * f * (3 - 2 * f);
		value = from + (to - from) * f;
	}
}

/// <summary>
/// Tweens localScale.
/// </summary>
public class TweenScale : UITweener
{
	protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, scale);
	}
}

/// <summary>
/// Tweens localPosition.
/// </summary>
public class TweenPosition : UITweener
{
	protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, pos);
	}
}

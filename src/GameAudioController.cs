using UnityEngine;

/// <summary>
/// Plays the game's sounds.
/// </summary>
public class GameAudioController : MonoBehaviour
{
	public static GameAudioController Instance;
	public AudioSource MenuBack;

	void Awake()
	{
		Instance = this;
	}

	public static void PlayMenuBack()
	{
		Instance.MenuBack.Play();
	}
}

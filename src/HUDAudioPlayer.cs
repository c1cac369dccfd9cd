using UnityEngine;

/// <summary>
/// Plays the interface's sounds as 2D one-shots through the scene's AudioSourcePool.
/// </summary>
public static class HUDAudioPlayer
{
	/// <summary>
	/// Unity's default AudioSource priority; lower numbers are more important.
	/// </summary>
	private const int buttonPressPriority = 128;

	/// <summary>
	/// Set by the scene that holds the interface; with no clip nothing plays.
	/// </summary>
	public static AudioClip ButtonPressClip { get; set; }

	public static void PlayButtonPress()
	{
		AudioSourcePool.Instance.PlayAudioClip(ButtonPressClip, buttonPressPriority);
	}
}

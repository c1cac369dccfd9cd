/*
 * Plays the clips in audioClips one after another on the object's AudioSource, wrapping to the
 * first after the last. It fades the volume up at 0.2 per second toward the volume the source had
 * on first enable, and down at 0.5 per second near the end of each clip or while IsActive is
 * false.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AudioLoopBehaviour : MonoBehaviour
{
	private const float volumeIncreasePerSecond = 0.2f;
	private const float volumeDecreasePerSecond = 0.5f;
	public List<AudioClip> audioClips;
	private AudioSource audioSource;
	private float defaultVolume = 0;
	private bool isActive = true;

	public bool IsActive
	{
		set
		{
			isActive = value;
		}

		get
		{
			return isActive;
		}
	}

	void OnEnable()
	{
		// The source is looked up on every enable, but the default volume is captured only the
		// first time, since a later enable would otherwise record a faded volume as the default;
		// zeroing the volume afterwards makes playback fade in.
		bool firstEnable = audioSource == null;
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			throw new ArgumentNullException("audioSource");
		}

		if (firstEnable)
		{
			defaultVolume = audioSource.volume;
		}
		audioSource.volume = 0;
	}

	void Update ()
	{
		if (audioSource == null)
		{
			print ("Audiosource null");
			return;
		}

		// Set the next clip and play it if we are not already playing
		if (!audioSource.isPlaying)
		{
			// A new clip is chosen only when none is set or the playback position is at zero, so a
			// paused source keeps its clip.
			if (audioSource.clip == null || audioSource.time == 0)
			{
				audioSource.clip = GetNextAudioClip();

				if (audioSource.clip != null)
				{
					audioSource.Play();
					audioSource.volume = 0;
				}
			}
		}

		if (audioSource.clip == null)
		{
			return;
		}

		float targetVolume = 0;
		if (IsActive)
		{
			// If the clip ends before the volume could fade out at 0.5 per second, the target
			// becomes remainingTime times 0.5. At volume 0.4 the fade needs 0.8 s, so with 0.5 s
			// left the target is 0.25 and the volume drops. At zero volume the division gives
			// infinity, so the target is the default.
			float remainingTime = audioSource.clip.length - audioSource.time;
			float volumeDecreaseDuration = audioSource.volume / volumeDecreasePerSecond;
			float timeLeftToDecreaseVolume = remainingTime / volumeDecreaseDuration;

			targetVolume = (timeLeftToDecreaseVolume < 1f ? timeLeftToDecreaseVolume * volumeDecreaseDuration * volumeDecreasePerSecond : defaultVolume);
		}

		float newVolume = audioSource.volume + Time.deltaTime * (targetVolume < audioSource.volume ? -volumeDecreasePerSecond : volumeIncreasePerSecond);
		audioSource.volume = Mathf.Clamp(newVolume, 0, defaultVolume);
		// Looping is forced off every frame so each clip ends and Update can move on to the next
		// one.
		audioSource.loop = false;
	}

	AudioClip GetNextAudioClip()
	{
		if (audioClips.Count == 0)
		{
			return null;
		}

		// Get the next clip from the audioclips list
		int index = audioSource.clip == null || !audioClips.Contains(audioSource.clip) ? 0 : audioClips.IndexOf(audioSource.clip) + 1;
		// With three clips and the third one current, the index is 3 and wraps to 0; a current
		// clip that is missing from the list also restarts at 0.
		index = index >= audioClips.Count ? 0 : index;
		return audioClips[index];
	}
}

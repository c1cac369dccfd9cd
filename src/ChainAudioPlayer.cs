using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays its clips one after another on one source, once through the list for each Play.
/// </summary>
public class ChainAudioPlayer : MonoBehaviour, IAudioPlayer
{
	public AudioSource audioSource;
	public List<AudioClip> audioClips;
	private int nextClipIndex;

	public bool IsPlaying { get; private set; }

	void Awake()
	{
		if (audioSource == null)
		{
			throw new ArgumentNullException("audioSource");
		}
	}

	public void Play()
	{
		nextClipIndex = 0;
		IsPlaying = true;
		PlayNextClip();
	}

	void Update()
	{
		if (IsPlaying && !audioSource.isPlaying)
		{
			PlayNextClip();
		}
	}

	void PlayNextClip()
	{
		if (nextClipIndex >= audioClips.Count)
		{
			IsPlaying = false;
			return;
		}

		audioSource.clip = audioClips[nextClipIndex++];
		audioSource.Play();
	}
}

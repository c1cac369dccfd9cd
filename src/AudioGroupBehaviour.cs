/*
 * Builds an AudioGroup in Awake from the inspector's list of AudioSourceController components. It
 * adds each controller, then applies the configured volume and both effect-bypass flags to the
 * group, and OnDestroy empties the group again. Awake throws if the list is unassigned or the
 * volume is below zero, but values above 1 are accepted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioGroupBehaviour : MonoBehaviour
{
	public List<AudioSourceController> audioSourceControllers;
	public AudioGroup AudioGroup { get;private set; }
	public bool ignoreEffects;
	public bool ignoreListenerEffects;
	public float volume = 1.0f;
	
	void Awake()
	{
		if (audioSourceControllers == null)
		{
			throw new ArgumentNullException("audioSourceControllers");
		}

		if (volume < 0)
		{
			throw new ArgumentOutOfRangeException("volume", "Volume cannot be less than 0");
		}

		AudioGroup = new AudioGroup();
		foreach (AudioSourceController controller in audioSourceControllers)
		{
			AudioGroup.AddAudioGroupItem(controller);
		}

		AudioGroup.Volume = volume;
		AudioGroup.IgnoreEffects = ignoreEffects;
		AudioGroup.IgnoreListenerEffects = ignoreListenerEffects;
	}

	void OnDestroy()
	{
		AudioGroup.ClearAllAudioGroupItems();
	}
}

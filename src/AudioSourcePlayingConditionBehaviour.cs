/*
 * A condition that passes while the serialized AudioSource is playing; Awake throws when none is
 * assigned.
 */
using System;
using UnityEngine;

public class AudioSourcePlayingConditionBehaviour : Condition
{
	[SerializeField]
	AudioSource audioSource;
	
	void Awake()
	{
		if (audioSource == null)
		{
			throw new ArgumentNullException("audioSource");
		}
	}

	public override bool Passes
	{
		get { return audioSource.isPlaying; }
	}
}

/*
 * A condition that passes while the assigned ChainAudioPlayer reports IsPlaying; Awake throws if
 * none is assigned.
 */
using System;
using UnityEngine;

public class ChainAudioPlayerPlayingConditionBehaviour : Condition
{
	public ChainAudioPlayer chainAudioPlayer;

	void Awake()
	{
		if (chainAudioPlayer == null)
		{
			throw new ArgumentNullException("chainAudioPlayer");
		}
	}

	public override bool Passes
	{
		get { return chainAudioPlayer.IsPlaying; }
	}
}

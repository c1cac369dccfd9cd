/*
 * A command that calls Play on the assigned ChainAudioPlayer when executed; Awake throws if none
 * is assigned.
 */
using System;
using UnityEngine;

public class PlayChainAudioPlayerCommandBehaviour : CommandBehaviour
{
	public ChainAudioPlayer chainAudioPlayer;
	
	void Awake()
	{
		if (chainAudioPlayer == null)
		{
			throw new ArgumentNullException("chainAudioPlayer");
		}
	}
	
	protected override void DoExecute() 
	{
		chainAudioPlayer.Play();
	}
}

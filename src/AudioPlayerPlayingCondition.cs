/*
 * A condition that passes while the given audio player is playing; the constructor rejects a null
 * player.
 */
using System;
using UnityEngine;

public class AudioPlayerPlayingCondition : ICondition 
{
	private IAudioPlayer audioPlayer;


	public AudioPlayerPlayingCondition( IAudioPlayer audioPlayer )
	{
		if ( audioPlayer == null ) 
		{
			throw new ArgumentNullException( "audioPlayer" );
		}

		this.audioPlayer = audioPlayer;
	}


	public bool Passes 
	{
		get 
		{
			return audioPlayer.IsPlaying;
		}
	}
}

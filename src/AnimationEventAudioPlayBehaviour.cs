/*
 * Plays a sound when an animation event reports a string key: the serialized key and source pairs
 * are copied into a dictionary once on Awake, and each event looks up its key and plays the
 * matching AudioSource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimationEventAudioPlayKeyValuePair 
{
	public string key;
	public AudioSource value;
}


public class AnimationEventAudioPlayBehaviour : MonoBehaviour 
{
	public List<AnimationEventAudioPlayKeyValuePair> animationEventAudio;
	
	private Dictionary<string, AudioSource> animationEventAudioDictionary;

	
	private void Awake()
	{
		animationEventAudioDictionary = new Dictionary<string, AudioSource> ( animationEventAudio.Count );

		for ( int i = 0; i < animationEventAudio.Count; i++ )
		{
			// Dictionary.Add throws on a repeated key, so two pairs with the same key stop Awake.
			animationEventAudioDictionary.Add ( animationEventAudio [ i ].key, animationEventAudio [ i ].value);
		}
	}


	private void OnAnimationEvent( string animationEvent )
	{
		AudioSource audioSource;
		animationEventAudioDictionary.TryGetValue ( animationEvent, out audioSource );

		if ( audioSource != null )
		{
			audioSource.Play();
		}
	}
}

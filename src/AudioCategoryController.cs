/*
 * Builds one AudioCategory per configured AudioCategoryBehaviour on Awake, each starting at its
 * default volume. It then publishes itself as the static Instance and raises instanceInstantiated
 * so listeners can look up categories by ID. Clips are played as one-shots at a world position,
 * with the category volume multiplied in.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class AudioCategoryController : MonoBehaviour 
{
	public static event EventHandler<EventArgs> instanceInstantiated; 

	private static AudioCategoryController instance;
	private IDictionary<string, AudioCategory> audioCategories = new Dictionary<string, AudioCategory>();

	public List<AudioCategoryBehaviour> audioCategoryBehaviours;


	public static AudioCategoryController Instance
	{
		get 
		{
			return instance;
		}
	}


	public IList<AudioCategory> AudioCategories
	{
		get 
		{
			// Returns a new list on each call, so callers can change it without touching the
			// dictionary.
			return new List<AudioCategory>( audioCategories.Values );
		}
	}


	private void Awake()
	{
		// assign categories initial values
		foreach ( AudioCategoryBehaviour categoryBehaviour in audioCategoryBehaviours )
		{
			// IDs must be unique; the first duplicate aborts Awake before instance is set.
			if ( audioCategories.ContainsKey( categoryBehaviour.audioCategoryID ) ) 
			{
				throw new ArgumentException( "audioCategoryBehaviours", "Duplicate category ID's found" );
			}

			AudioCategory audioCategory = new AudioCategory( categoryBehaviour.audioCategoryID );
			audioCategory.CategoryVolume = categoryBehaviour.defaultVolume;
			audioCategories.Add( audioCategory.CategoryID, audioCategory );
		}
		
		// Instance is assigned only after all categories exist, so a listener of the event can
		// already find them.
		instance = this;
		EventHelper.RaiseEvent ( this, instanceInstantiated );
	}


	private void Destroy()
	{
		if ( this == instance )
		{
			instance = null;
		}
    }


	public AudioCategory GetAudioCategory( string categoryID )
	{
		if ( audioCategories.ContainsKey( categoryID ) ) 
		{
			return audioCategories[ categoryID ];
		}

		return null;
	}
	
	/// <summary>
	/// Play an AudioClip at a given position in world space.
	/// </summary>
	/// <param name="audioClip">AudioClip to play back.</param>
	/// <param name="volume">Playback volume.</param>
	/// <param name="location">3D position in world space to play clip at.</param>
	public void PlayAudioClip( AudioClip audioClip, AudioCategory audioCategory, float volume, Vector3 location = new Vector3() ) 
	{
		if ( audioClip == null )
		{
			throw new NullReferenceException( "audioClip" );
		}

		if ( audioCategory == null )
		{
			throw new NullReferenceException( "audioCategory" );
		}

		// Example: a category at 0.5 with volume 0.8 plays the clip at 0.4.
		float audioVolume = audioCategory.CategoryVolume * volume;
		AudioSource.PlayClipAtPoint( audioClip, location, audioVolume );
	}
}

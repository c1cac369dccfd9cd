/*
 * Plays one entry, picked at random, from a weighted list of audio sources. RandomPlay passes the
 * list to a RandomItemPicker as IRandomItem values in the same order, then plays the entry at the
 * returned index. Before playing, it sets the entry's volume and pitch from its ranges where those
 * are enabled. HasCurrentlyPlayingAudio is true when any listed source is playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomizedAudioPlayer : MonoBehaviour 
{
	[System.Serializable]
	public class RandomAudioSource : IRandomItem 
	{
		public AudioSource audioSource;
		public bool hasRandomVolume;
		public RandomRange randomVolume;
		public bool hasRandomPitch;
		public RandomRange randomPitch;
		public float randomWeight = 1;
		
		public float RandomWeight
		{
			get { return randomWeight; }
		}
		
		public float RandomVolume
		{
			get { return hasRandomVolume ? randomVolume.GetRandomValue() : audioSource.volume; }
		}
		
		public float RandomPitch
		{
			get { return hasRandomPitch ? randomPitch.GetRandomValue() : audioSource.pitch; }
		}
	}
	
	public List<RandomAudioSource> randomAudioSources;
	private RandomItemPicker randomItemPicker;
	private RandomAudioSource currentlyPlaying;

	public bool HasCurrentlyPlayingAudio
	{
		get {return randomAudioSources.Exists(randomAudioSource => randomAudioSource.audioSource.isPlaying);}
	}

	void Awake()
	{
		randomItemPicker = new RandomItemPicker();
	}
	
	void OnEnable()
	{
		if (randomAudioSources.Find (source => source.audioSource == null) != null) {
			throw new ArgumentNullException ("[RandomizedAudioPlayer.OnEnable] audioSource not set in an item from randomAudioSources");
		}
	}

	public void RandomPlay() 
	{
		// An empty list makes RandomPlay do nothing.
		if (randomAudioSources.Count > 0) {
			int index = randomItemPicker.PickRandomItem (randomAudioSources.ConvertAll (randomAudioSource => randomAudioSource as IRandomItem));
			if (index < 0 || index >= randomAudioSources.Count)
			{
				throw new IndexOutOfRangeException("[RandomizedAudioPlayer.PlayNext] Invalid Audio Index");
			}

			RandomAudioSource item = randomAudioSources[index];
			// Checked again because the public list can change after OnEnable validated it.
			if (item.audioSource == null)
			{
				throw new ArgumentNullException("[RandomizedAudioPlayer.PlayNext] item.audioSource is null");
			}

			// Without random volume or pitch, the source's own current value is written back, so
			// it stays as it was.
			item.audioSource.volume = item.RandomVolume;
			item.audioSource.pitch = item.RandomPitch;
			item.audioSource.Play ();
		}
	}
}

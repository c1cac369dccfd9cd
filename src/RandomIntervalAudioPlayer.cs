/*
 * After each enable, draws a wait time from randomIntervalTime and adds frame time until that wait
 * is reached. It then asks the RandomizedAudioPlayer for a random play and draws a new wait.
 */
using System;
using UnityEngine;

public class RandomIntervalAudioPlayer : MonoBehaviour
{
	public RandomizedAudioPlayer randomizedAudioPlayer;
	public RandomRange randomIntervalTime;
	private float currentIntervalTime;
	private float nextIntervalTime;
	public bool intervalWaitForAudioComplete = true;
	
	void Awake()
	{
		if (randomizedAudioPlayer == null)
		{
			throw new ArgumentNullException("randomizedAudioPlayer");
		}
	}
	
	void OnEnable()
	{
		OnNextInterval();
	}
	
	void Update ()
	{
		UpdateInterval();
	}

	void UpdateInterval()
	{
		// With intervalWaitForAudioComplete set, the timer pauses while any of the player's
		// sources is playing, so each wait counts from the end of the audio.
		if (!intervalWaitForAudioComplete || !randomizedAudioPlayer.HasCurrentlyPlayingAudio)
		{
			currentIntervalTime += Time.deltaTime;
			if (currentIntervalTime >= nextIntervalTime)
			{
				randomizedAudioPlayer.RandomPlay();
				OnNextInterval();
			}
		}
	}
	
	void OnNextInterval()
	{
		nextIntervalTime = randomIntervalTime.GetRandomValue();
		currentIntervalTime = 0;
	}
}

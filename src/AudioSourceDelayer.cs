/*
 * Replays the source when it is idle and the countdown has run out, then waits the clip length
 * plus a random span between minDelay and maxDelay. With a 3 s clip, the default delays and
 * Random.value 0.5, the wait is 6.5 s.
 */
using UnityEngine;
using System;

public class AudioSourceDelayer : MonoBehaviour
{
	public AudioSource audioSource;
	public float minDelay = 2f;
	public float maxDelay = 5f;
	private float delay = 0f;

	void Update ()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
		}
		else if (!audioSource.isPlaying)
		{
			audioSource.Play();
			delay = audioSource.clip.length + minDelay + UnityEngine.Random.value * (maxDelay - minDelay);
		}
	}
}

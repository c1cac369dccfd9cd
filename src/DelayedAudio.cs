/*
 * Inspector-serializable pairing of an AudioSource with a delay value.
 */
using System;
using UnityEngine;

[Serializable]
public class DelayedAudio
{
	public float delay;
	public AudioSource audioSource;
}

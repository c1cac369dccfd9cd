/*
 * Turns the box collider into a trigger zone for a mixer snapshot. When a collider enters or
 * leaves, any AudioMixerSnapshotVolumeListenerBehaviour on that collider's object or its children
 * is told. The listener then calls OnBecameActiveVolume on whichever volume it treats as active,
 * which blends the mixer fully to that volume's snapshot over transitionSeconds.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(BoxCollider))]
public class AudioMixerSnapshotVolumeBehaviour : MonoBehaviour
{
	public AudioMixer mixer;
	BoxCollider boxCollider;

	public AudioMixerSnapshot snapshot;
	public float transitionSeconds = 0.33f;
	/// <summary>
	/// Shared single-entry weight array giving the one snapshot full weight, reused by every
	/// transition.
	/// </summary>
	readonly float[] oneSnapshotWeight = new float[] { 1.0f };

	private BoxCollider BoxCollider
	{
		get
		{
			boxCollider = boxCollider != null ? boxCollider : GetComponent<BoxCollider>();
			return boxCollider;
		}
	}

	void Start()
	{
		if (mixer == null)
		{
			throw new ArgumentNullException("mixer");
		}

		if (snapshot == null)
		{
			throw new ArgumentNullException("snapshot");
		}

		// This shouldn't be strictly nessesary but it doesn't hurt to validate the inspector
		if (BoxCollider != null)
		{
			// Reading the BoxCollider property fills the boxCollider field, so the field is
			// already set here.
			boxCollider.enabled = true;
		}
	}

	public void OnBecameActiveVolume()
	{
		mixer.TransitionToSnapshots(new[] { snapshot }, oneSnapshotWeight, transitionSeconds);
	}

	void OnTriggerEnter(Collider other)
	{
		AudioMixerSnapshotVolumeListenerBehaviour volumeListenerComponent = other.GetComponentInChildren<AudioMixerSnapshotVolumeListenerBehaviour>();
		if (volumeListenerComponent == null)
		{
			return;
		}

		volumeListenerComponent.OnEnteredVolume(this);
	}

	void OnTriggerExit(Collider other)
	{
		AudioMixerSnapshotVolumeListenerBehaviour volumeListenerComponent = other.GetComponentInChildren<AudioMixerSnapshotVolumeListenerBehaviour>();
		if (volumeListenerComponent == null)
		{
			return;
		}
		volumeListenerComponent.OnLeftVolume(this);
	}
}

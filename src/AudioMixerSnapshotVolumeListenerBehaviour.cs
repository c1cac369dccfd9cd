using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks overlapping snapshot zones; the most recently entered one is active.
/// </summary>
public class AudioMixerSnapshotVolumeListenerBehaviour : MonoBehaviour
{
	List<AudioMixerSnapshotVolumeBehaviour> volumesWeAreIn = new List<AudioMixerSnapshotVolumeBehaviour>();

	public AudioMixerSnapshotVolumeBehaviour ActiveVolume
	{
		get { return volumesWeAreIn.Count > 0 ? volumesWeAreIn[volumesWeAreIn.Count -1] : null; }
	}

	public void OnEnteredVolume(AudioMixerSnapshotVolumeBehaviour volume)
	{
		volumesWeAreIn.Add(volume);
		volume.OnBecameActiveVolume();
	}

	public void OnLeftVolume(AudioMixerSnapshotVolumeBehaviour volume)
	{
		AudioMixerSnapshotVolumeBehaviour originalActiveVolume = ActiveVolume;
		// Only when the active zone is left does the previous zone's snapshot come back; leaving
		// the last zone keeps the current snapshot.
		volumesWeAreIn.Remove(volume);
		AudioMixerSnapshotVolumeBehaviour newActiveVolume = ActiveVolume;

		// Also handle transision if we left the latest snapshot that we have entered. Maybe because we spawned inside a volume?
		if (newActiveVolume != originalActiveVolume && newActiveVolume != null)
		{
			newActiveVolume.OnBecameActiveVolume();
		} 
	}
}

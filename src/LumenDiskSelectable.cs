/*
 * Contract that LumenPuzzle drives for each disk: a per-frame update, selection, spinning by a
 * step count, audio setup, and the current and correct positions it compares for completion.
 */
using UnityEngine;

public abstract class LumenDiskSelectable : MonoBehaviour 
{
	public abstract void OnUpdate();
	public abstract void SelectedUpdate();
	public abstract void SetSelected();
	public abstract void UnsetSelected();
	public abstract void Spin(int q);
	public abstract void SetSelectRingAudio(AudioClip selectRingAudio);
	public abstract void SetTurnRingAudio(AudioClip turnRingAudio);
	public abstract void SetAudioSource(AudioSource audioSource);
	public abstract bool IsRotating { get; }
	public abstract LumenDisk.DISK_STATE DiskState { get; }
	public abstract LumenDisk.DISK_STATE CorrectAns { get; }
}

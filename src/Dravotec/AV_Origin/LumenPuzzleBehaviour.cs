/*
 * Configures the lumen disk puzzle: Awake hands each disk the shared audio source and its select
 * and turn clips, and GetPuzzle builds the puzzle from the disk list, the lock transform and the
 * completion sound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class LumenPuzzleBehaviour : ChangeCameraPuzzleBehaviour
	{
		public Transform locksTransform;

		public List<Disks> Disks;

		[Header("Audio")]
		[SerializeField]
		private AudioClip selectRingAudio;
		[SerializeField]
		private AudioClip turnRingAudio;
		[SerializeField]
		private AudioClip puzzleCompleteAudio;
		[SerializeField]
		private AudioSource audioSource;

		protected override void Awake()
        {
			base.Awake();

			for (int i = 0; i < Disks.Count; i++)
            {
				this.Disks[i].Disk.SetAudioSource(this.audioSource);
				this.Disks[i].Disk.SetSelectRingAudio(this.selectRingAudio);
				this.Disks[i].Disk.SetTurnRingAudio(this.turnRingAudio);
			}
        }

		protected override IPuzzle GetPuzzle()
		{
			return new LumenPuzzle(UniquePuzzleID, Disks, locksTransform, puzzleCompleteAudio, audioSource);
		}
	}

	/// <summary>
	/// Pairs a disk with the step counts it applies: when this disk is activated, disk j spins by
	/// DiskSteps[j], so the list needs one entry per disk.
	/// </summary>
	[System.Serializable]
	public class Disks
	{
		public LumenDiskSelectable Disk;
		public List<int> DiskSteps;
	}
}

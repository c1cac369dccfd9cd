/*
 * Runs the lumen disk puzzle, where the player moves a selection between disks and activating a
 * disk spins every disk by that disk's step list, forward or backward. When all disks reach their
 * correct positions, the locks slide out over one second. Only then is the puzzle marked complete,
 * which plays the completion sound through a handler attached on entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LumenPuzzle : Dravotec.AV_Origin.Puzzle
{
	private readonly List<Dravotec.AV_Origin.Disks> Disks;
	private Dravotec.AV_Origin.Disks selectedDisk;
	private Transform locksTransform;
	private AudioClip puzzleCompleteAudio;
	private AudioSource audioSource;
	/// <summary>
	/// While true, OnUpdate only advances the lock animation and ExitPuzzle does nothing, so the
	/// player cannot leave mid-animation.
	/// </summary>
	private bool _playingCompletedAnimation;
	private float _completedAnimationProgress;

	public LumenPuzzle(string puzzleID, List<Dravotec.AV_Origin.Disks> Disks, Transform locksTransform, AudioClip puzzleCompleteAudio, AudioSource audioSource) 
        : base(puzzleID)
	{
		if (locksTransform == null)
		{
			throw new System.ArgumentNullException("locksTransform");
		}
		this.Disks = Disks;
		this.locksTransform = locksTransform;
		this.puzzleCompleteAudio = puzzleCompleteAudio;
		this.audioSource = audioSource;
	}

	public override void EnterPuzzle()
	{
		base.EnterPuzzle ();
		selectedDisk = Disks [0];
		selectedDisk.Disk.SetSelected ();
		// Attached on each entry and detached in ExitPuzzle; SetCompleted raises the event before
		// it exits, so the sound still plays.
		this.OnCompletedPuzzle += HandleOnCompletedPuzzle;
	}

	public override void ExitPuzzle()
	{
		if (this._playingCompletedAnimation)
		{
			return;
		}

		if (selectedDisk != null)
		{
			selectedDisk.Disk.UnsetSelected();
		}
		selectedDisk = null;

		this.OnCompletedPuzzle -= HandleOnCompletedPuzzle;
		base.ExitPuzzle();
	}

	public override void OnUpdate()
    {
        base.OnUpdate();

		if (this._playingCompletedAnimation)
		{
			this._completedAnimationProgress += Time.deltaTime;
			// Moves the locks from the origin to 0.1 units along local x, eased by
			// SmoothInterpolate over one second of progress.
			this.locksTransform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0.1f, 0f, 0f), SmoothInterpolate.interpolate(this._completedAnimationProgress));

			if (this._completedAnimationProgress >= 1f)
			{
				// Cleared before SetCompleted because SetCompleted calls ExitPuzzle, which would
				// otherwise return early and leave the player in the puzzle.
				this._playingCompletedAnimation = false;
				SetCompleted();
			}
		}
		else
		{
			if (selectedDisk != null) {
				selectedDisk.Disk.SelectedUpdate ();
			}

			for (int i = 0; i < Disks.Count; i++) {
				Disks [i].Disk.OnUpdate ();
			}

			// Neighbour indices come from the index at the start of the frame. The right move is
			// blocked at index 4 and the left at index 0, and neither is taken while either disk
			// is still rotating.
			int SelectedId = Disks.IndexOf (selectedDisk);
			int Right = SelectedId + 1;
			int Left = SelectedId - 1;
			if (selectedDisk != null && selectedDisk.Disk != null && selectedDisk.Disk.IsRotating == false) {
				if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleLeft () && SelectedId != 0 && Disks [Left].Disk.IsRotating == false) {
					selectedDisk.Disk.UnsetSelected ();
					selectedDisk = Disks [Left];
					selectedDisk.Disk.SetSelected ();
				}

				if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleRight () && SelectedId != 4 && Disks [Right].Disk.IsRotating == false) {
					selectedDisk.Disk.UnsetSelected ();
					selectedDisk = Disks [Right];
					selectedDisk.Disk.SetSelected ();
				}
			}

			if (selectedDisk != null && selectedDisk.Disk.IsRotating == false) {
				if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract()) {
					int i = (Disks.IndexOf (selectedDisk));
					for (int j = 0; j < Disks.Count; j++) {

						// Disk j spins by the selected disk's DiskSteps[j]; e.g. steps [0,2,1]
						// spin the second disk by 2 and the third by 1. The alternate input
						// applies the negated steps.
						Disks [j].Disk.Spin (Disks [i].DiskSteps [j]);
					}
			}  else if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteractAlt())
					{
						int i = (Disks.IndexOf (selectedDisk));
						for (int j = 0; j < Disks.Count; j++) {

							Disks [j].Disk.Spin (-Disks [i].DiskSteps [j]);
						}


				}
			}
			CheckCorrect ();
		}
    }

	public void CheckCorrect()
	{
		bool allCorrect = true;
		for (int i = 0; i < Disks.Count; i++) {
			if (Disks [i].Disk.DiskState != Disks [i].Disk.CorrectAns) {
				allCorrect = false;
				break;
			}
		}
		// Waiting for the selected disk to finish turning keeps the lock animation from starting
		// mid-spin.
		if (allCorrect && !this.selectedDisk.Disk.IsRotating)
		{
			this._playingCompletedAnimation = true;
		}
	}

	public void HandleOnCompletedPuzzle(object sender, System.EventArgs e)
    {
		this.PlayAudioClip(this.puzzleCompleteAudio);
    }

	private void PlayAudioClip(AudioClip clip)
	{
		if (this.audioSource != null && clip != null)
		{
			this.audioSource.PlayOneShot(clip);
		}
	}
}

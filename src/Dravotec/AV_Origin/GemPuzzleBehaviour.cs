/*
 * Creates the gem puzzle from the Pivots list set on this component, and plays a sound for each of
 * its events: a selection change, the start of a rotation and completion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
	public class GemPuzzleBehaviour : ChangeCameraPuzzleBehaviour
	{

		/// <summary>
		/// Passed to GemPuzzle as the same list object, which the puzzle walks for its answer
		/// check.
		/// </summary>
		public List<GemPuzzlePivotSelectable> Pivots;

		[Header("Audio")]
		[SerializeField] private AudioClip selectionChangedAudio;
		[SerializeField] private AudioClip rotateSelectedAudio;
		[SerializeField] private AudioClip puzzleCompleteAudio;
		[SerializeField] private AudioSource audioSource;

		private GemPuzzle puzzle;

		protected override IPuzzle GetPuzzle()
		{
			puzzle = new GemPuzzle(UniquePuzzleID, Pivots);
			puzzle.OnSelectionChanged += HandleOnSelectionChanged;
			puzzle.OnRotateSelected += HandleOnRotateSelected;
			puzzle.OnPuzzleComplete += HandleOnPuzzleComplete;
			return puzzle;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			puzzle.OnSelectionChanged -= HandleOnSelectionChanged;
			puzzle.OnRotateSelected -= HandleOnRotateSelected;
			puzzle.OnPuzzleComplete -= HandleOnPuzzleComplete;
		}

		private void PlayAudioClip(AudioClip clip)
		{
			if (audioSource != null && clip != null)
				audioSource.PlayOneShot(clip);
		}

		private void HandleOnSelectionChanged(object sender, EventArgs e)
		{
			PlayAudioClip(selectionChangedAudio);
		}
		private void HandleOnRotateSelected(object sender, EventArgs e)
		{
			PlayAudioClip(rotateSelectedAudio);
		}
		private void HandleOnPuzzleComplete(object sender, EventArgs e)
		{
			PlayAudioClip(puzzleCompleteAudio);
		}
	}
}

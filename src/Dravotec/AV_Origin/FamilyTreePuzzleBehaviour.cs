/*
 * Wraps FamilyTreePuzzle for the scene. GetPuzzle builds the puzzle from the serialized disks and
 * light and subscribes three handlers, each of which plays one configured clip; OnDestroy removes
 * the same handlers. The puzzle holds no audio itself, so all sound comes from these handlers.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
	public class FamilyTreePuzzleBehaviour : ChangeCameraPuzzleBehaviour {
		[SerializeField]
		private FamilyTreePuzzleDisk[] _disks;
		[SerializeField]
		private FamilyTreePuzzleLightBehaviour _light;

		[Header("Audio")]
		[SerializeField]
		private AudioClip selectionChangedAudio;
		[SerializeField]
		private AudioClip activateSelectionAudio;
		[SerializeField]
		private AudioClip puzzleCompleteAudio;
	
		[SerializeField]
		private AudioSource audioSource;
	
		private FamilyTreePuzzle puzzle;
	
		protected override IPuzzle GetPuzzle() {
			puzzle = new FamilyTreePuzzle(UniquePuzzleID, _disks, _light);
			puzzle.OnSelectionChanged += HandleOnSelectionChanged;
			puzzle.OnActivateCurrentSelection += HandleOnActivateCurrentSelection;
			puzzle.OnPuzzleComplete += HandleOnPuzzleComplete;
			return puzzle;
		}
	
		/// <summary>
		/// Relies on GetPuzzle having already run, since puzzle is assigned only there.
		/// </summary>
		protected override void OnDestroy() {
			base.OnDestroy();
			
			puzzle.OnSelectionChanged -= HandleOnSelectionChanged;
			puzzle.OnActivateCurrentSelection -= HandleOnActivateCurrentSelection;
			puzzle.OnPuzzleComplete -= HandleOnPuzzleComplete;
		}

		/// <summary>
		/// A missing source or clip is skipped silently; PlayOneShot lets sounds overlap without
		/// replacing the source's current clip.
		/// </summary>
		private void PlayAudioClip(AudioClip clip) {
			if (audioSource != null && clip != null) {
				audioSource.PlayOneShot(clip);
			}
		}

		void HandleOnSelectionChanged(object sender, System.EventArgs e) {
			PlayAudioClip(selectionChangedAudio);
		}

		void HandleOnActivateCurrentSelection(object sender, System.EventArgs e) {
			PlayAudioClip(activateSelectionAudio);
		}

		void HandleOnPuzzleComplete(object sender, System.EventArgs e) {
			PlayAudioClip(puzzleCompleteAudio);
		}
	}
}

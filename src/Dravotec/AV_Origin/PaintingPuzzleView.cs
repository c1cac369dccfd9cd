/*
 * Keeps scene objects in step with a PaintingPuzzle by reparenting painting transforms into
 * sockets, moving the hover and selection markers, playing clips and fading the socket letters in.
 * It reacts only to the puzzle's events: the constructor subscribes to eight of them and Dispose
 * removes the same eight. Dispose must therefore be called when the view is dropped while the
 * puzzle lives on. Update must run each frame to drive the letter fade, which reads the puzzle's
 * countdown and completion state.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin {

	/// <summary>
	/// Controls the visualisation of a PaintingPuzzle
	/// </summary>
	public class PaintingPuzzleView : IDisposable {
		/// <summary>
		/// Applied as a local X offset inside the selected socket, so the markers sit at the same
		/// place relative to whichever socket is selected.
		/// </summary>
		private const float HOVER_SELECTION_X_OFFSET = -0.177f;

		private readonly PaintingPuzzle puzzle;
		private readonly Transform[] paintings;
		private readonly Transform[] sockets;
		private readonly GameObject selectionObject;
		private readonly GameObject hoverObject;
		private readonly CanvasGroup[] letterCanvasGroups;
		private AudioClip selectPaintingAudio;
		private AudioClip movePaintingAudio;
		private AudioClip placePaintingAudio;
		private AudioClip puzzleCompleteAudio;
		private AudioSource audioSource;

		/// <summary>
		/// Only the puzzle, the two arrays and the two marker objects are null-checked; the audio
		/// clips and source may be null because PlayAudioClip skips them.
		/// </summary>
		public PaintingPuzzleView (PaintingPuzzle puzzle, Transform[] paintings, Transform[] sockets, GameObject selectionObject, GameObject hoverObject, AudioClip selectPaintingAudio, AudioClip movePaintingAudio, AudioClip placePaintingAudio, AudioClip puzzleCompleteAudio, AudioSource audioSource) {
			if (puzzle == null) {
				throw new ArgumentNullException("puzzle");
			}

			if (paintings == null) {
				throw new ArgumentNullException("paintings");
			}

			if (sockets == null) {
				throw new ArgumentNullException("sockets");
			}

			if (selectionObject == null) {
				throw new ArgumentNullException("selectionObject");
			}

			if (hoverObject == null) {
				throw new ArgumentNullException("hoverObject");
			}

			this.puzzle = puzzle;
			this.paintings = paintings;
			this.sockets = sockets;
			this.selectionObject = selectionObject;
			this.hoverObject = hoverObject;
			this.selectPaintingAudio = selectPaintingAudio;
			this.movePaintingAudio = movePaintingAudio;
			this.placePaintingAudio = placePaintingAudio;
			this.puzzleCompleteAudio = puzzleCompleteAudio;
			this.audioSource = audioSource;

			this.selectionObject.SetActive(false);
			this.hoverObject.SetActive(false);

			letterCanvasGroups = new CanvasGroup[sockets.Length];

			// Socket canvases should fade in. Set the CanvasGroup to hidden to start.
			for (int i = 0; i < sockets.Length; i++) {
				// Each socket must have a CanvasGroup among its children; the letters start fully
				// transparent and only become visible through Update.
				var canvasGroup = sockets[i].GetComponentInChildren<CanvasGroup>();
				canvasGroup.alpha = 0.0f;

				letterCanvasGroups[i] = canvasGroup;
			}

			puzzle.OnPaintingsSwapped += HandleOnPaintingsSwapped;
			puzzle.OnPuzzleShuffled += HandleOnPuzzleShuffled;
			puzzle.OnSelectedSocketChanged += HandleOnSelectedSocketChanged;
			puzzle.OnSelectedPaintingChanged += HandleOnSelectedPaintingChanged;
			puzzle.OnExitedPuzzle += HandleOnExitedPuzzle;
			puzzle.OnEnteredPuzzle += HandleOnEnteredPuzzle;
			puzzle.OnFinalizeCountdownStarted += HandleOnFinalizeCountdownStarted;
			puzzle.OnCompletedPuzzle += HandleOnCompletedPuzzle;

			// PaintingPuzzle shuffles inside its own constructor, before this view can subscribe,
			// so the initial layout is applied here directly.
			UpdatePaintings();
		}

		#region IDisposable implementation

		public void Dispose () {
			puzzle.OnPaintingsSwapped -= HandleOnPaintingsSwapped;
			puzzle.OnPuzzleShuffled -= HandleOnPuzzleShuffled;
			puzzle.OnSelectedSocketChanged -= HandleOnSelectedSocketChanged;
			puzzle.OnSelectedPaintingChanged -= HandleOnSelectedPaintingChanged;
			puzzle.OnExitedPuzzle -= HandleOnExitedPuzzle;
			puzzle.OnEnteredPuzzle -= HandleOnEnteredPuzzle;
			puzzle.OnFinalizeCountdownStarted -= HandleOnFinalizeCountdownStarted;
			puzzle.OnCompletedPuzzle -= HandleOnCompletedPuzzle;
		}

		#endregion

		/// <summary>
		/// When the countdown is not running and the puzzle is not completed, the alpha is left at
		/// whatever it was last set to.
		/// </summary>
		public void Update () {
			// Update letter alpha countdown logic.
			if (puzzle.FinalizeCountdownLeft > 0.0f || puzzle.IsCompleted) {
				float alphaPercentage;

				// Make sure the letters are visible when completed.
				if (puzzle.IsCompleted) {
					alphaPercentage = 1.0f;
				}
				else {
					// The input runs from 0 at the start of the countdown to 1 at its end; with
					// 1.5 of 3 seconds left, t is 0.5 and SmoothStep gives 0.5, and with 0.75
					// seconds left t is 0.75 and the alpha is about 0.84.
					alphaPercentage = Mathf.SmoothStep(0.0f, 1.0f, 1.0f - puzzle.FinalizeCountdownLeft / PaintingPuzzle.FINALIZE_COUNTDOWN_DURATION);
				}

				for (int i = 0; i < letterCanvasGroups.Length; i++) {
					letterCanvasGroups[i].alpha = alphaPercentage;
				}
			}
		}

		#region Private methods

		/// <summary>
		/// Updates the paintings to reflect the state of the PaintingPuzzle.
		/// </summary>
		private void UpdatePaintings () {
			// OrderedPaintings maps a painting index to a socket index, so painting i goes into
			// socket OrderedPaintings[i]; with 2, 4, 0, 3, 1, painting 0 sits in socket 2.
			for (int i = 0; i < paintings.Length; i++) {
				// Get the effected painting.
				paintings[i].transform.SetParent(sockets[puzzle.OrderedPaintings[i]], false);
				// SetParent with false keeps the old local values, so they are reset here to line
				// the painting up with its socket.
				paintings[i].transform.localPosition = Vector3.zero;
				paintings[i].transform.localRotation = Quaternion.identity;
			}
		}

		private void DeactivateViews() {
			hoverObject.SetActive(false);
			selectionObject.SetActive(false);
		}

		private void HandleOnFinalizeCountdownStarted (object sender, System.EventArgs e) {
			DeactivateViews();
		}

		private void HandleOnEnteredPuzzle (object sender, System.EventArgs e) {
			hoverObject.SetActive(true);
			selectionObject.SetActive(false);
		}

		private void HandleOnExitedPuzzle (object sender, System.EventArgs e) {
			DeactivateViews();
		}

		private void HandleOnPuzzleShuffled (object sender, System.EventArgs e) {
			UpdatePaintings();
		}

		private void HandleOnPaintingsSwapped (object sender, System.EventArgs e) {
			UpdatePaintings();
		}

		private void HandleOnSelectedPaintingChanged (object sender, System.EventArgs e) {
			// If a painting has been selected, show the selection object and hide the hover object.
			hoverObject.SetActive(!puzzle.HasSelectedPainting);
			selectionObject.SetActive(puzzle.HasSelectedPainting);

			// A select plays the select clip and a deselect plays the place clip.
			if (puzzle.HasSelectedPainting) {
				PlayAudioClip(selectPaintingAudio);
			}
			else {
				// PaintingPuzzle.EnterPuzzle calls DeselectPainting, so the place clip also plays
				// each time the puzzle is entered.
				PlayAudioClip(placePaintingAudio);
			}
		}

		private void HandleOnSelectedSocketChanged (object sender, System.EventArgs e) {
			// Update the position and parent of the selection/hover object.
			hoverObject.transform.SetParent(sockets[puzzle.CurrentSelectedSocket], false);
			selectionObject.transform.SetParent(sockets[puzzle.CurrentSelectedSocket], false);
			hoverObject.transform.localPosition = new Vector3(HOVER_SELECTION_X_OFFSET, 0.0f, 0.0f);
			selectionObject.transform.localPosition = new Vector3(HOVER_SELECTION_X_OFFSET, 0.0f, 0.0f);

			// SelectSocket raises its event even when clamping keeps the same socket: pressing
			// left at socket 0 clamps -1 to 0, and this clip still plays.
			PlayAudioClip(movePaintingAudio);
		}

		private void HandleOnCompletedPuzzle (object sender, System.EventArgs e) {
			PlayAudioClip(puzzleCompleteAudio);
		}

		/// <summary>
		/// PlayOneShot lets clips overlap on the shared source instead of replacing the clip that
		/// is currently playing.
		/// </summary>
		private void PlayAudioClip(AudioClip clip) {
			if (audioSource != null && clip != null) {
				audioSource.PlayOneShot(clip);
			}
		}
		#endregion
	}
}

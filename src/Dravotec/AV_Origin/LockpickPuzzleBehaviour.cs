/*
 * Builds the lockpick puzzle from the inspector's pins and pick transform. It turns the puzzle's
 * pin-select, pin-activate and completion events into one-shot sounds on a shared audio source.
 * GetPuzzle creates the puzzle and attaches the three handlers, and OnDestroy detaches them from
 * the same stored instance after the base teardown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class LockpickPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        public List<LockpickPinSelectable> Pins;
        public Transform LockpickTransform;

        /// <summary>
        /// Kept so OnDestroy can remove the handlers from the instance GetPuzzle created; each
        /// GetPuzzle call replaces it with a new instance.
        /// </summary>
        private LockpickPuzzle puzzle;

        [Header("Audio")]
        [SerializeField] private AudioClip selectPinAudio;
        [SerializeField] private AudioClip activatePinAudio;
        [SerializeField] private AudioClip puzzleCompletedAudio;
        [SerializeField] private AudioSource audioSource;

        protected override IPuzzle GetPuzzle()
        {
            this.puzzle = new LockpickPuzzle(this.UniquePuzzleID, this.Pins, this.LockpickTransform);
            this.puzzle.OnSelectPin += HandleOnSelectPin;
            this.puzzle.OnActivatePin += HandleOnActivatePin;
            this.puzzle.OnPuzzleCompleted += HandleOnPuzzleCompleted;
            return this.puzzle;
        }

        private void HandleOnSelectPin(object sender, System.EventArgs e)
        {
            PlayAudioClip(selectPinAudio);
        }
        private void HandleOnActivatePin(object sender, System.EventArgs e)
        {
            PlayAudioClip(activatePinAudio);
        }

        private void HandleOnPuzzleCompleted(object sender, System.EventArgs e)
        {
            PlayAudioClip(puzzleCompletedAudio);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.puzzle.OnSelectPin -= HandleOnSelectPin;
            this.puzzle.OnActivatePin -= HandleOnActivatePin;
            this.puzzle.OnPuzzleCompleted -= HandleOnPuzzleCompleted;
        }

        /// <summary>
        /// Plays nothing if either the source or the clip is unassigned, so any of the three sounds
        /// can be left empty in the inspector.
        /// </summary>
        private void PlayAudioClip(AudioClip clip)
        {
            if (audioSource != null && clip != null)
            {
                audioSource.PlayOneShot(clip);
            }
        }
    }
}

/*
 * Scene component that builds a CaveDoorPuzzle from the numerals, line markers and door animation
 * assigned in the inspector, and turns the puzzle's events into sounds. GetPuzzle creates the
 * puzzle and subscribes one handler per event, each playing its clip once on the shared audio
 * source. OnDestroy removes the same five subscriptions after the base teardown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Dravotec.AV_Origin
{
    public class CaveDoorPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {

        /// <summary>
        /// numerals must hold nine cells listed row by row, and Xes the three row markers followed
        /// by the three column markers, to match the puzzle's index checks.
        /// </summary>
        [Header("Numeral Lock Puzzle Settings")]
        public List<CaveDoorSelectable> numerals;
        public List<CaveDoorX> Xes;
        /// <summary>
        /// Loads inspector data saved under the field name animation.
        /// </summary>
        [FormerlySerializedAs("animation")]
        public Animation myAnimation;

        CaveDoorPuzzle puzzle;

        [Header("Audio")]

        [SerializeField]
        private AudioClip selectDigitAudio;
        [SerializeField]
        private AudioClip activateDigitAudio;
        [SerializeField]
        private AudioClip alterActivatedDigitAudio;
        [SerializeField]
        private AudioClip rowCompleteAudio;
        [SerializeField]
        private AudioClip puzzleCompletedAudio;
        [SerializeField]
        private AudioSource audioSource;

        protected override IPuzzle GetPuzzle()
        {
            // Each call builds a new puzzle and replaces the stored reference, which OnDestroy
            // uses to unsubscribe.
            puzzle = new CaveDoorPuzzle(UniquePuzzleID, numerals, myAnimation, Xes);
            puzzle.OnSelectedDigit += HandleOnSelectedDigit;
            puzzle.OnActivateDigit += HandleOnActivateDigit;
            puzzle.OnAlterActivatedDigit += HandleOnAlterActivatedDigit;
            puzzle.OnRowComplete += HandleOnRowComplete;
            puzzle.OnPuzzleCompleted += HandleOnPuzzleCompleted;
            return puzzle;
        }

        private void HandleOnSelectedDigit(object sender, System.EventArgs e)
        {
            // PlayOneShot layers over any clip already sounding on the source instead of stopping
            // it.
            audioSource.PlayOneShot(selectDigitAudio);
        }

        private void HandleOnActivateDigit(object sender, System.EventArgs e)
        {
            audioSource.PlayOneShot(activateDigitAudio);
        }

        private void HandleOnAlterActivatedDigit(object sender, System.EventArgs e)
        {
            audioSource.PlayOneShot(alterActivatedDigitAudio);
        }

        private void HandleOnRowComplete(object sender, System.EventArgs e)
        {
            audioSource.PlayOneShot(rowCompleteAudio);
        }

        private void HandleOnPuzzleCompleted(object sender, System.EventArgs e)
        {
            audioSource.PlayOneShot(puzzleCompletedAudio);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            puzzle.OnSelectedDigit -= HandleOnSelectedDigit;
            puzzle.OnActivateDigit -= HandleOnActivateDigit;
            puzzle.OnAlterActivatedDigit -= HandleOnAlterActivatedDigit;
            puzzle.OnRowComplete -= HandleOnRowComplete;
            puzzle.OnPuzzleCompleted -= HandleOnPuzzleCompleted;
        }

        private void PlayAudioClip(AudioClip clip)
        {
            if ((audioSource != null) && (clip != null))
            {
                audioSource.PlayOneShot(clip);
            }
        }


    }
}

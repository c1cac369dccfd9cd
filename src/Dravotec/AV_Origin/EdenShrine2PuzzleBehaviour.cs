/*
 * Creates the second shrine puzzle from the serialized parts and plays a clip on each selection,
 * swap and completion. The completion handler is attached to OnCompletedPuzzle, which the puzzle
 * inherits from its base class. OnDestroy detaches all three handlers from the stored puzzle.
 * PlayAudioClip does nothing when the audio source or the clip is missing.
 */
using Rewired;
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EdenShrine2PuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        [SerializeField]
        private EdenShrine2PuzzlePart[] _parts;

        [SerializeField, Header("Audio")]
        private AudioClip selectPartAudio;
        [SerializeField]
        private AudioClip swapPartAudio;
        [SerializeField]
        private AudioClip puzzleCompletedAudio;

        [SerializeField]
        private AudioSource audioSource;

        private EdenShrine2Puzzle puzzle;

        protected override IPuzzle GetPuzzle()
        {
            puzzle = new EdenShrine2Puzzle(UniquePuzzleID, _parts);
            puzzle.OnPartSelected += HandleOnPartSelected;
            puzzle.OnPartSwapped += HandleOnPartSwapped;
            puzzle.OnCompletedPuzzle += HandleOnCompletedPuzzle;

            return puzzle;
        }

        private void HandleOnPartSelected(object sender, EventArgs e)
        {
            PlayAudioClip(selectPartAudio);
        }

        private void HandleOnPartSwapped(object sender, EventArgs e)
        {
            PlayAudioClip(swapPartAudio);
        }

        private void HandleOnCompletedPuzzle(object sender, EventArgs e)
        {
            PlayAudioClip(puzzleCompletedAudio);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            puzzle.OnPartSelected -= HandleOnPartSelected;
            puzzle.OnPartSwapped -= HandleOnPartSwapped;
            puzzle.OnCompletedPuzzle -= HandleOnCompletedPuzzle;
        }

        private void PlayAudioClip(AudioClip clip)
        {
            if (audioSource != null && clip != null)
            {
                audioSource.PlayOneShot(clip);
            }
        }
    }
}

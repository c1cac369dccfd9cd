/*
 * Creates the first shrine puzzle from the serialized rings and centre shrine, and plays a clip
 * for each of its events. GetPuzzle stores the puzzle and subscribes three handlers: ring
 * selection, ring rotation and completion. OnDestroy unsubscribes the same handlers from the
 * stored instance. PlayAudioClip skips playback when either the audio source or the clip is unset.
 */
using Rewired;
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EdenShrine1PuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        [SerializeField]
        private EdenShrine1PuzzleRing[] _rings;
        [SerializeField]
        private EdenShrineCenterBehaviour _centerShrine;

        [SerializeField, Header("Audio")]
        private AudioClip selectRingAudio;
        [SerializeField]
        private AudioClip rotateRingAudio;
        [SerializeField]
        private AudioClip firstPuzzleCompleteAudio;

        [SerializeField]
        private AudioSource audioSource;

        private EdenShrine1Puzzle puzzle;

        protected override IPuzzle GetPuzzle()
        {
            // The puzzle constructor throws if either serialized reference is null.
            puzzle = new EdenShrine1Puzzle(UniquePuzzleID, _rings, _centerShrine);
            puzzle.OnSelectRing += HandleOnSelectRing;
            puzzle.OnRotateRing += HandleOnRotateRing;
            puzzle.OnPuzzleCompleted += HandleOnPuzzleCompleted;
            return puzzle;
        }

        private void HandleOnSelectRing(object sender, EventArgs e)
        {
            PlayAudioClip(selectRingAudio);
        }

        private void HandleOnRotateRing(object sender, EventArgs e)
        {
            PlayAudioClip(rotateRingAudio);
        }

        private void HandleOnPuzzleCompleted(object sender, EventArgs e)
        {
            PlayAudioClip(firstPuzzleCompleteAudio);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            puzzle.OnSelectRing -= HandleOnSelectRing;
            puzzle.OnRotateRing -= HandleOnRotateRing;
            puzzle.OnPuzzleCompleted -= HandleOnPuzzleCompleted;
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

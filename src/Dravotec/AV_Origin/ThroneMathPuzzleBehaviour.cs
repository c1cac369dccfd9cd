/*
 * Builds the math puzzle from numeral objects set in the inspector and plays audio cues for its
 * events. GetPuzzle wraps each numeral object with its start and solution index, creates the
 * puzzle and subscribes the three handlers, which OnDestroy removes again. Each handler only
 * forwards its clip to PlayAudioClip.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ThroneMathPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        [SerializeField]
        private GameObject[] _numeralObjects;
        [SerializeField]
        private Material _selectedMaterial;
        [SerializeField]
        private int[] _startPosition;
        [SerializeField]
        private int[] _solutions;

        [Header("Audio")]
        [SerializeField]
        private AudioClip selectionChangedAudio;
        [SerializeField]
        private AudioClip selectionMovedAudio;
        [SerializeField]
        private AudioClip puzzleCompleteAudio;
        [SerializeField]
        private AudioSource audioSource;

        private ThroneMathPuzzle puzzle;

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < _numeralObjects.Length; i++)
            {
            }
        }
        protected override IPuzzle GetPuzzle ()
		{
            ThroneMathPuzzleNumeral[] numerals = new ThroneMathPuzzleNumeral[_numeralObjects.Length];
            for (int i = 0; i < numerals.Length; i++)
            {
                // _startPosition and _solutions are indexed by numeral, so both need at least as
                // many entries as _numeralObjects or this throws IndexOutOfRangeException.
                numerals[i] = new ThroneMathPuzzleNumeral(_numeralObjects[i], _selectedMaterial, _startPosition[i], _solutions[i]);
            }
            puzzle = new ThroneMathPuzzle(UniquePuzzleID, numerals);
            puzzle.OnSelectionChanged += HandleOnSelectionChanged;
            puzzle.OnSelectionMoved += HandleOnSelectionMoved;
            puzzle.OnPuzzleComplete += HandleOnPuzzleComplete;
            return puzzle;
		}
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // puzzle is assigned only in GetPuzzle, so that has to have run before the object is
            // destroyed.
            puzzle.OnSelectionChanged -= HandleOnSelectionChanged;
            puzzle.OnSelectionMoved -= HandleOnSelectionMoved;
            puzzle.OnPuzzleComplete -= HandleOnPuzzleComplete;
        }

        /// <summary>
        /// Stays silent when the source or the clip is unset, so every audio field is optional.
        /// </summary>
        private void PlayAudioClip(AudioClip clip)
        {
            if (audioSource != null && clip != null)
                audioSource.PlayOneShot(clip);
        }

        private void HandleOnSelectionChanged(object sender, EventArgs e)
        {
            PlayAudioClip(selectionChangedAudio);
        }

        private void HandleOnSelectionMoved(object sender, EventArgs e)
        {
            PlayAudioClip(selectionMovedAudio);
        }

        private void HandleOnPuzzleComplete(object sender, EventArgs e)
        {
            PlayAudioClip(puzzleCompleteAudio);
        }
    }
}

/*
 * Hosts the absence board puzzle behind a camera change: it builds the puzzle from the
 * inspector-assigned card and border lists and turns each puzzle event into a one-shot sound. The
 * puzzle is kept in a field so OnDestroy can unhook the same handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class AbsenceBoardPuzzleBehaviour : ChangeCameraPuzzleBehaviour {
        public List<AbsenceBoardCardSelectable> Cards;
        public List<AbsenceBoardBorderSelectable> Borders;
        private AbsenceBoardPuzzle puzzle;

        /// <summary>
        /// Each clip is optional; an unassigned clip or audio source makes its event silent rather
        /// than failing.
        /// </summary>
        [SerializeField]
        [Header("Audio")]
        private AudioClip selectAbsenceSlotAudio;

        [SerializeField]
        private AudioClip selectCardSlotAudio;

        [SerializeField]
        private AudioClip activateCardBoardAudio;

        [SerializeField]
        private AudioClip addCardToAbsenceBoardAudio;

        [SerializeField]
        private AudioClip removeCardFromAbsenceBoardAudio;

        [SerializeField]
        private AudioClip puzzleCompletedAudio;

        [SerializeField]
        private AudioSource audioSource;



        /// <summary>
        /// Creates a new puzzle on every call and subscribes all six handlers to it; the puzzle
        /// stores these list objects, so it works on the same cards and borders the scene holds.
        /// </summary>
        protected override IPuzzle GetPuzzle () {
            puzzle = new AbsenceBoardPuzzle(UniquePuzzleID, Cards, Borders);
            puzzle.OnSelectAbsenceSlot += HandleOnSelectAbsenceSlot;
            puzzle.OnSelectCardSlot += HandleOnSelectCardSlot;
            puzzle.OnActivateCardBoard += HandleOnActivateCardBoard;
            puzzle.OnAddCardToAbsenceBoard += HandleOnAddCardToAbsenceBoard;
            puzzle.OnRemoveCardFromAbsenceBoard += HandleOnRemoveCardFromAbsenceBoard;
            puzzle.OnCompletedPuzzle += HandleOnCompletedPuzzle;

            return puzzle;
        }


        private void HandleOnSelectAbsenceSlot (object sender, EventArgs e) {
            PlayAudioClip (selectAbsenceSlotAudio);
        }

        private void HandleOnSelectCardSlot (object sender, EventArgs e) {
            PlayAudioClip (selectCardSlotAudio);
        }

        private void HandleOnActivateCardBoard (object sender, EventArgs e) {
            PlayAudioClip (activateCardBoardAudio);
        }

        private void HandleOnAddCardToAbsenceBoard (object sender, EventArgs e) {
            PlayAudioClip (addCardToAbsenceBoardAudio);
        }

        private void HandleOnRemoveCardFromAbsenceBoard (object sender, EventArgs e) {
            PlayAudioClip (removeCardFromAbsenceBoardAudio);
        }

        private void HandleOnCompletedPuzzle (object sender, EventArgs e) {
            PlayAudioClip (puzzleCompletedAudio);
        }

        /// <summary>
        /// Runs base cleanup first, then detaches the handlers from the puzzle last built by
        /// GetPuzzle.
        /// </summary>
        protected override void OnDestroy () {
            base.OnDestroy();
            puzzle.OnSelectAbsenceSlot -= HandleOnSelectAbsenceSlot;
            puzzle.OnSelectCardSlot -= HandleOnSelectCardSlot;
            puzzle.OnActivateCardBoard -= HandleOnActivateCardBoard;
            puzzle.OnAddCardToAbsenceBoard -= HandleOnAddCardToAbsenceBoard;
            puzzle.OnRemoveCardFromAbsenceBoard -= HandleOnRemoveCardFromAbsenceBoard;
            puzzle.OnCompletedPuzzle -= HandleOnCompletedPuzzle;
        }

        /// <summary>
        /// PlayOneShot lets several clips overlap on one source, so quick successive inputs each
        /// get their own sound.
        /// </summary>
        private void PlayAudioClip (AudioClip clip) {
            if (audioSource != null && clip != null) {
                audioSource.PlayOneShot (clip);
            }
        }
    }
}

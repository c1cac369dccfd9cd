/*
 * Builds the wire puzzle from inspector data and plays audio for its events. GetPuzzle first fills
 * in back-references, so each connector knows the wires it belongs to. It then creates the
 * DPPuzzle with the connections, the three loose nails, the power connector, the lamps and the
 * correct lamp index. It subscribes four handlers that each play one clip, and OnDestroy removes
 * the same four handlers. Sounds are skipped silently when the source or the clip is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DPPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        public List<DPWire> wires;
        public List<DPConnectorSelectable> Connections;
        public DPWireConnector powerConnector;
        public List<DPWireConnector> lights;
        public DPLooseNail Nail1;
        public DPLooseNail1 Nail2;
        public DPLooseNail2 Nail3;
        public int correctLampID;

        [SerializeField, Header("Audio")]
        private AudioClip selectClip;
        [SerializeField]
        private AudioClip activateNailClip;
        [SerializeField]
        private AudioClip nailCorrectClip;
        [SerializeField]
        private AudioClip puzzleCompleteClip;
        [SerializeField]
        private AudioSource audioSource;

        private DPPuzzle puzzle;

        protected override IPuzzle GetPuzzle()
        {
            // Every wire adds itself to each of its connectors. A connector shared by two wires
            // therefore lists both, and each call to GetPuzzle appends again.
            for (int k = 0; k < wires.Count; k++)
            {
                for (int i = 0; i < wires[k].connectors.Count; i++)
                {
                    wires[k].connectors[i].wires.Add(wires[k]);
                }
            }

            // The puzzle is stored so that OnDestroy can unsubscribe from the same instance.
            puzzle = new DPPuzzle(UniquePuzzleID, Connections, Nail1, Nail2, Nail3, powerConnector, lights, correctLampID);
            puzzle.OnSelectConnector += HandleOnSelectConnector;
            puzzle.OnActivateNail += HandleOnActivateNail;
            puzzle.OnNailCorrect += HandleOnNailCorrect;
            puzzle.OnPuzzleComplete += HandleOnPuzzleComplete;
            return puzzle;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            puzzle.OnSelectConnector -= HandleOnSelectConnector;
            puzzle.OnActivateNail -= HandleOnActivateNail;
            puzzle.OnNailCorrect -= HandleOnNailCorrect;
            puzzle.OnPuzzleComplete -= HandleOnPuzzleComplete;
        }

        private void PlayAudioClip(AudioClip clip)
        {
            // A missing source or clip just mutes that event instead of throwing.
            if (audioSource != null && clip != null)
            {
                audioSource.PlayOneShot(clip);
            }
        }

        private void HandleOnSelectConnector(object sender, EventArgs e)
        {
            PlayAudioClip(selectClip);
        }

        private void HandleOnActivateNail(object sender, EventArgs e)
        {
            PlayAudioClip(activateNailClip);
        }

        private void HandleOnNailCorrect(object sender, EventArgs e)
        {
            PlayAudioClip(nailCorrectClip);
        }

        private void HandleOnPuzzleComplete(object sender, EventArgs e)
        {
            PlayAudioClip(puzzleCompleteClip);
        }
    }
}

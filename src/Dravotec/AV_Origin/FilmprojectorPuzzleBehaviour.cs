/*
 * Scene component for the film projector puzzle. When the base class calls GetPuzzle, it builds a
 * FilmprojectorPuzzle from the inspector's fuses, answer groups, clips and audio source. Each
 * frame it then polls that puzzle until it reports completion, and at that point it swaps the
 * projector screen to its on material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FilmprojectorPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        public List<FilmprojectorSelectable> Fuses;
        public List<AnswerList> Answerchecking;

        public Renderer projectorScreenRenderer;
        public Material projectorOnMaterial;

        [Header("Audio")]
        [SerializeField]
        private AudioClip selectAudio;
        [SerializeField]
        private AudioClip switchButtonAudio;
        [SerializeField]
        private AudioClip puzzleCompletedAudio;
        [SerializeField]
        private AudioSource audioSource;

        #region Private members

        private FilmprojectorPuzzle filmPuzzle;

        private bool completed;

        #endregion

        #region Unity, IPuzzle Callbacks

        protected override IPuzzle GetPuzzle()
        {
            filmPuzzle = new FilmprojectorPuzzle(UniquePuzzleID, Fuses, Answerchecking, selectAudio, switchButtonAudio, puzzleCompletedAudio, audioSource);

            return filmPuzzle;
        }

        protected override void Update()
        {
            base.Update();


            // The flag makes the material swap happen only once. Update dereferences filmPuzzle,
            // so GetPuzzle must already have run.
            if (!completed)
            {

                if (filmPuzzle.IsCompleted)
                {
                    //Activate completed behaviour
                    projectorScreenRenderer.material = projectorOnMaterial;
                    completed = true;
                }

            }
        }
        #endregion
    }
}

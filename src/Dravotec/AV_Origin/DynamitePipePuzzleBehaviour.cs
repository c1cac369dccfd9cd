/*
 * Scene component that builds the pipe puzzle and plays its sounds. Selecting a pipe, rotating a
 * pipe, pulling the handle and solving the puzzle each map to one clip. GetPuzzle subscribes the
 * handlers and OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DynamitePipePuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        [Header("Audio")]
        [SerializeField] private AudioClip selectPipeAudio;
        [SerializeField] private AudioClip rotatePipeAudio;
        [SerializeField] private AudioClip pullHandleAudio;
        [SerializeField] private AudioClip solvePuzzleAudio;
        [SerializeField] private AudioSource audioSource;

        public List<DynamitePipeSelectable> pipes;
        public DynamitePipeSelectable handle;
        private DynamitePipePuzzle puzzle;

        /// <summary>
        /// The DynamitePipePuzzle constructor randomises every pipe's rotation, so the board is
        /// scrambled here. The handle and the pipes raise the same event, and separate handlers
        /// give them different clips.
        /// </summary>
        protected override IPuzzle GetPuzzle()
        {
            puzzle = new DynamitePipePuzzle(UniquePuzzleID, pipes, handle);
            puzzle.OnSelectPipe += HandleOnSelectPipe;
            puzzle.OnPuzzleSolve += HandleOnSolvePuzzle;
            handle.OnRotatePipeOrPullHandle += HandleOnPullHandle;

            for (int i = 0; i < pipes.Count; i++)
            {
                pipes[i].OnRotatePipeOrPullHandle += HandleOnRotatePipe;
            }

            return puzzle;
        }

        private void HandleOnSelectPipe(object sender, System.EventArgs e)
        {
            PlayAudioClip(selectPipeAudio);
        }

        private void HandleOnRotatePipe(object sender, System.EventArgs e)
        {
            PlayAudioClip(rotatePipeAudio);
        }

        private void HandleOnPullHandle(object sender, System.EventArgs e)
        {
            PlayAudioClip(pullHandleAudio);
        }

        private void HandleOnSolvePuzzle(object sender, System.EventArgs e)
        {
            PlayAudioClip(solvePuzzleAudio);
        }

        /// <summary>
        /// PlayOneShot lets clips overlap; a missing source or clip simply skips the sound.
        /// </summary>
        private void PlayAudioClip(AudioClip clip)
        {
            if (audioSource != null && clip != null)
            {
                audioSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Dereferences the puzzle field set by GetPuzzle, so GetPuzzle must have run before this
        /// object is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            puzzle.OnSelectPipe -= HandleOnSelectPipe;
            puzzle.OnPuzzleSolve -= HandleOnSolvePuzzle;
            handle.OnRotatePipeOrPullHandle -= HandleOnPullHandle;

            for (int i = 0; i < pipes.Count; i++)
            {
                pipes[i].OnRotatePipeOrPullHandle -= HandleOnRotatePipe;
            }
            base.OnDestroy();
        }
    }
}

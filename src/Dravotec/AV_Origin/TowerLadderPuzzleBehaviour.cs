/*
 * Scene-side wrapper for the tower ladder puzzle. GetPuzzle hands its inspector references to a
 * new TowerLadderPuzzle and subscribes to all seven of its events. Most handlers play a one-shot
 * clip. Activation also starts a looping rotation clip on the same source, and deactivation stops
 * it. OnDestroy unsubscribes every handler, so GetPuzzle has to have run before the object is
 * destroyed.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TowerLadderPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        [SerializeField]
        private TowerLadderPuzzleSpeedControlBehaviour[] _speedControls;
        [SerializeField]
        private TowerLadderPuzzleDiskBehaviour[] _disks;
        [SerializeField]
        private TowerLadderPuzzleBallSocket _startSocket;
        [SerializeField]
        private TowerLadderPuzzleBallSocket[] _incorrectSockets;
        [SerializeField]
        private TowerLadderPuzzleBallSocket _correctSocket;
        [SerializeField]
        private Transform _ballTransform;
        [SerializeField]
        private TowerLadderPuzzleBallSocket _finalSocket;
        [SerializeField]
        private Animator _animator;

        [Header("Audio")]
        [SerializeField]
        private AudioClip selectControlAudio;
        [SerializeField]
        private AudioClip controlSpeedHigherAudio;
        [SerializeField]
        private AudioClip controlSpeedLowerAudio;
        [SerializeField]
        private AudioClip activateMechanicAudio;
        [SerializeField]
        private AudioClip deactivateMechanicAudio;
        [SerializeField]
        private AudioClip ballEnteredNextDiskAudio;
        [SerializeField]
        private AudioClip rotatingDiskLoopAudio;
        [SerializeField]
        private AudioClip puzzleCompleteAudio;
        [SerializeField]
        private AudioSource audioSource;

        private TowerLadderPuzzle puzzle;

        protected override IPuzzle GetPuzzle()
        {
            // The constructor throws for any null reference, for empty control or disk arrays, and
            // for differing control and disk counts. The incorrect socket array may be empty but
            // not null.
            puzzle = new TowerLadderPuzzle(UniquePuzzleID, _speedControls, _disks, _startSocket, _incorrectSockets, _correctSocket, _ballTransform, _finalSocket, _animator);
            puzzle.OnSelectControl += HandleOnSelectControl;
            puzzle.OnSetSpeedHigher += HandleSetSpeedHigher;
            puzzle.OnSetSpeedLower += HandleOnSetSpeedLower;
            puzzle.OnActivateMechanic += HandleOnActivateMechanic;
            puzzle.OnDeactivateMechanic += HandleOnDeactivateMechanic;
            puzzle.OnBallEnteredNextDisk += HandleOnBallEnteredNextDisk;
            puzzle.OnPuzzleComplete += HandleOnPuzzleComplete;
            return puzzle;
        }

        private void HandleOnSelectControl(object sender, EventArgs e)
        {
            PlayAudioClip(selectControlAudio);
        }

        private void HandleSetSpeedHigher(object sender, EventArgs e)
        {
            PlayAudioClip(controlSpeedHigherAudio);
        }

        private void HandleOnSetSpeedLower(object sender, EventArgs e)
        {
            PlayAudioClip(controlSpeedLowerAudio);
        }

        private void HandleOnActivateMechanic(object sender, EventArgs e)
        {
            PlayAudioClip(activateMechanicAudio);

            // The loop takes the source's main clip slot, while PlayOneShot cues play alongside it
            // without replacing it.
            if (audioSource != null && rotatingDiskLoopAudio != null)
            {
                audioSource.clip = rotatingDiskLoopAudio;
                audioSource.loop = true;
                audioSource.Play();
            }
        }

        private void HandleOnDeactivateMechanic(object sender, EventArgs e)
        {
            PlayAudioClip(deactivateMechanicAudio);

            // The puzzle raises OnDeactivateMechanic only when the disks stop before a solve, and
            // this is the only place the loop is stopped.
            if (audioSource != null && rotatingDiskLoopAudio != null)
            {
                audioSource.clip = null;
                audioSource.loop = false;
                audioSource.Stop();
            }
        }

        private void HandleOnBallEnteredNextDisk(object sender, EventArgs e)
        {
            PlayAudioClip(ballEnteredNextDiskAudio);
        }

        private void HandleOnPuzzleComplete(object sender, EventArgs e)
        {
            PlayAudioClip(puzzleCompleteAudio);
        }

        private void PlayAudioClip(AudioClip clip)
        {
            if (audioSource != null && clip != null)
                audioSource.PlayOneShot(clip);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // These removals mirror the seven subscriptions made in GetPuzzle.
            puzzle.OnSelectControl -= HandleOnSelectControl;
            puzzle.OnSetSpeedHigher -= HandleSetSpeedHigher;
            puzzle.OnSetSpeedLower -= HandleOnSetSpeedLower;
            puzzle.OnActivateMechanic -= HandleOnActivateMechanic;
            puzzle.OnDeactivateMechanic -= HandleOnDeactivateMechanic;
            puzzle.OnBallEnteredNextDisk -= HandleOnBallEnteredNextDisk;
            puzzle.OnPuzzleComplete -= HandleOnPuzzleComplete;
        }
    }
}

/*
 * Lets the player character be mounted on an AIMount by exposing the main character's motion
 * system through IMountableCharacter. Update blockers added by a mount are combined into one
 * IsBlocked check. Once gameplay starts, that check is registered with the player controller as a
 * blocker for motion, puzzle and torch input. Entering and leaving a mount go through the motion
 * system's mounted state with self-removing handlers, whose results are re-raised as this
 * component's events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PlayerMountableCharacter : MonoBehaviour, IMountableCharacter
    {
        public event EventHandler<AnimationEventArgs> OnAnimationEventEvent;

        public event EventHandler<System.EventArgs> OnMountEnteredEvent;
        public event EventHandler<System.EventArgs> OnMountExitedEvent;

        public Transform RootTransform { get; private set; }

        private CharacterMotionSystemBehaviour _motionSystem;
        private PlayerController _playerController;
        private List<UpdateBlocker> _blockers = new List<UpdateBlocker>();

        private void Awake()
        {
            // The root a mount reparents or positions is this object's own transform.
            RootTransform = GetComponent<Transform>();
        }

        private void Start()
        {
            // The motion system and player controller are only available from the game state once
            // gameplay starts.
            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
            {
                _motionSystem = gameState.MainCharacterMotionSystem;
                _playerController = gameState.GameplayBehaviour.playerController;

                // The same method is registered for all three kinds of input, so one active mount
                // blocker disables all of them.
                _playerController.AddMotionControllerInputBlocker(IsBlocked);
                _playerController.AddPuzzleInputBlocker(IsBlocked);
                _playerController.AddTorchInputBlocker(IsBlocked);
            });
        }

        private void OnDestroy()
        {
            // Only unregisters when gameplay started and the controller was obtained.
            if (_playerController != null)
            {
                _playerController.RemoveMotionControllerInputBlocker(IsBlocked);
                _playerController.RemovePuzzleInputBlocker(IsBlocked);
                _playerController.RemoveTorchInputBlocker(IsBlocked);
            }
        }

        public void AddUpdateBlocker(UpdateBlocker blocker)
        {
            _blockers.Add(blocker);
        }

        public void RemoveUpdateBlocker(UpdateBlocker blocker)
        {
            _blockers.Remove(blocker);
        }

		private bool IsBlocked()
        {
            // Returns at the first blocker that reports true; an empty list never blocks.
            for (int i = 0; i < _blockers.Count; ++i)
            {
                if (_blockers[i]())
                {
                    return true;
                }
            }

            return false;
        }

        private void OnAnimationEvent(string eventName)
        {
            EventHelper.RaiseEvent(this, OnAnimationEventEvent, new AnimationEventArgs("OnAnimationEvent", eventName));
        }


        public bool EnterMount(IAIMount mount, bool instant)
        {
            // Subscribing before TryMountAIMount catches a mount that completes inside the call;
            // on refusal the handler is removed again.
            _motionSystem.MountedMotionState.OnMountedEvent += HandleMountedEvent;
            if (!_motionSystem.MountedMotionState.TryMountAIMount(mount, instant))
            {
                _motionSystem.MountedMotionState.OnMountedEvent -= HandleMountedEvent;

                return false;
            }

            return true;
        }

        public void ExitCurrentMount(bool instant)
        {
            // Attached before Dismount so an immediate completion is still reported;
            // HandleDismountedEvent removes it.
            _motionSystem.MountedMotionState.OnDismountedEvent += HandleDismountedEvent;
            _motionSystem.MountedMotionState.Dismount(instant);
        }

        private void HandleMountedEvent(object sender, System.EventArgs e)
        {
            // Unsubscribing first means each successful EnterMount produces a single
            // OnMountEnteredEvent.
            _motionSystem.MountedMotionState.OnMountedEvent -= HandleMountedEvent;

            EventHelper.RaiseEvent(this, OnMountEnteredEvent, e);
        }

        private void HandleDismountedEvent(object sender, System.EventArgs e)
        {
            _motionSystem.MountedMotionState.OnDismountedEvent -= HandleDismountedEvent;

            EventHelper.RaiseEvent(this, OnMountExitedEvent, e);
        }
    }
}

/*
 * Tracks the characters climbing one ladder. Mount records the character's ladder motion state,
 * starts the climb on that state and listens for its dismount. On dismount, the listener is
 * removed, the state is dropped from the list, and OnDismountedEvent is raised with that state.
 * The ladder is set at construction and exposed read-only.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Manages dismounting and mounting of ladders.
    /// </summary>
    public class LadderController
    {
        #region delegates
        /// <summary>
        /// Event handler that is called when the player dismounts a ladder.
        /// </summary>
        public event ContextEventHandler<LadderCharacterMotionState> OnDismountedEvent;
        #endregion
        #region properties
        public ILadder Ladder
        {
            get {
                return _ladder;
            }
        }
        #endregion

        #region private fields
        private ILadder _ladder;

        // list of current character climb states (in case of online multiplayer)
        private List<LadderCharacterMotionState> _currentCharacterClimbMotion = new List<LadderCharacterMotionState>();
        #endregion

        public LadderController(ILadder ladder)
        {
            _ladder = ladder;
        }

        #region public functions
        /// <summary>
        /// Always returns true; the motion system is not consulted.
        /// </summary>
        public bool CanMount(CharacterMotionSystemBehaviour motionSystem)
        {
            return true;
        }

        public void Mount(CharacterMotionSystemBehaviour motionController, bool mountFromTop)
        {
            // The state is recorded before the climb starts, and the dismount handler is attached
            // after the climb starts.
            _currentCharacterClimbMotion.Add(motionController.LadderMotionState);
            motionController.LadderMotionState.MountLadder(_ladder, mountFromTop);
            motionController.LadderMotionState.OnDismountedEvent += HandleDismountedEvent;
        }

        private void HandleDismountedEvent(LadderCharacterMotionState state)
        {
            // Detaching here undoes the subscription made in Mount, so a finished climb stops
            // reporting to this controller.
            state.OnDismountedEvent -= HandleDismountedEvent;
            _currentCharacterClimbMotion.Remove(state);

            // Listeners receive the character's ladder motion state that dismounted.
            EventHelper.RaiseEvent(state, OnDismountedEvent);
        }
        #endregion
    }
}

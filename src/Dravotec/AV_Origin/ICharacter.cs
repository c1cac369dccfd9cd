using System;
using System.ComponentModel.Design.Serialization;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Representation of a Character.
    /// </summary>
    public interface ICharacter : IMountableCharacter
    {
        /// <summary>
        /// Raised with the character as context when a picked-up item has been mounted.
        /// </summary>
        event ContextEventHandler<ICharacter> OnPickupMountedEvent;

        /// <summary>
        /// Gets a value indicaing whether the character is moving
        /// </summary>
        bool IsMoving { get; }

        /// <summary>
        /// Gets the target position the character is moving towards
        /// </summary>
        Vector3 MovementTargetPosition { get; }

        /// <summary>
        /// Gets a value indicating whether the character is rotating towards a target
        /// </summary>
        bool HasRotationalTarget { get; }

        /// <summary>
        /// Gets the taget rotation
        /// </summary>
        Quaternion TargetRotation { get; }

        /// <summary>
        /// Gets the character's position
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// Gets the character's rotation
        /// </summary>
        Quaternion Rotation { get; }

        /// <summary>
        /// Gets a boolean indicating whether the current idle type is a special idle
        /// </summary>
        bool IsInSpecialIdle { get; }

        /// <summary>
        /// Gets a value indicating whether the character is in idle
        /// </summary>
        bool IsIdle { get; }

        /// <summary>
        /// Sets the characters speed
        /// </summary>
        /// <param name="speed">New character speed</param>
        void SetSpeed(float speed);

        /// <summary>
        /// Tells the character to move to the specified position
        /// </summary>
        /// <param name="location">Location to move to</param>
        /// <param name="stoppingDistance">how close to the target before being considered finished</param>
        void MoveTo(Vector3 location, float stoppingDistance = 0f);

        /// <summary>
        /// Stops current movement
        /// </summary>
        void StopMovement();

        /// <summary>
        /// Sets the target rotation
        /// </summary>
        /// <param name="rotation">Target rotation</param>
        void SetTargetRotation(Quaternion rotation);

        /// <summary>
        /// Rotates towards target rotation
        /// </summary>
        /// <param name="rotation">Target rotation</param>
        void RotateTowards(Quaternion rotation);

        /// <summary>
        /// Stops current rotation
        /// </summary>
        void StopRotation();

        /// <summary>
        /// Teleports the character to a position
        /// </summary>
        /// <param name="position">Position telport to</param>
        /// <param name="rotation">Rotation to face</param>
        void TeleportTo(Vector3 position, Quaternion rotation);
        
        /// <summary>
        /// Tries to enter ladder controller.
        /// </summary>
        /// <param name="ladderController">The ladder controller.</param>
        bool EnterLadder(LadderController ladderController, bool mountFromTop);
        
        /// <summary>
        /// Tries to exit ladder controller.
        /// </summary>
        /// <param name="state">The ladder motion state.</param>
        bool TryExitLadder(LadderCharacterMotionState state);

        /// <summary>
        /// Picks up an item
        /// </summary>
        /// <param name="mountPosition">Position the character should hold the item</param>
        /// <param name="mountRotation">Rotation the character should hold the item</param>
        /// <param name="pickupType">Type of the pickup animation</param>
        void PickupItem(Vector3 mountPosition, Quaternion mountRotation, InteractablePickupBehaviour.EPickupAnimationType pickupType);

        /// <summary>
        /// Sets the character in a specific idle animation
        /// </summary>
        /// <param name="enableSpecialIdle">if false the character is put back in a normal idle animation</param>
        /// <param name="idleType">The special idle number of the idle animation</param>
        void SetSpecialIdle(bool enableSpecialIdle, int idleType);
    }
}

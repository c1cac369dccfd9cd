using UnityEngine;
using Dravotec.Common.PriorityStateMachine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represents a motion state for a character.
    /// </summary>
    public interface ICharacterMotionState : IPriorityState
    {
        /// <summary>
        /// Gets a value indicating whether this motion state uses collision detection.
        /// </summary>
        bool UseCollisionDetecton { get; }

        /// <summary>
        /// Initialize the motion state.
        /// </summary>
        void Initialize(ICharacterMotionSystem motionSystem);

        /// <summary>
        /// Called to allow this motion state to modify whether or not the
        /// character is grounded.
        /// </summary>
        /// <returns>If the character is considered grouned.</returns>
        /// <param name="grounded">If set to <c>true</c> grounded.</param>
        bool ModifyIsGrounded(bool grounded);

        /// <summary>
        /// Called to allow this motion state to modify the velocity contribution
        /// from the character's non-root motion.
        /// </summary>
        /// <returns>The non root motion velocity.</returns>
        /// <param name="velocity">Velocity.</param>
        Vector3 ModifyNonRootMotionVelocity(Vector3 velocity);

        /// <summary>
        /// Called to allow this motion state to modify the character's root motion velocity.
        /// </summary>
        /// <returns>The root motion velocity.</returns>
        /// <param name="velocity">Velocity.</param>
        Vector3 ModifyRootMotionVelocity(Vector3 velocity);

        /// <summary>
        /// Called to allow this motion state to modify the character's root motion rotation
        /// </summary>
        /// <returns>The root motion rotation.</returns>
        /// <param name="rotation">Rotation.</param>
        Quaternion ModifyRootMotionRotation(Quaternion rotation);
    }
}

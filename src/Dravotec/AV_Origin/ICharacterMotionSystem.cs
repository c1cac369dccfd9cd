using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for the motion system that calculates the player movement.
    /// </summary>
    public interface ICharacterMotionSystem
    {
        /// <summary>
        /// Event that is called when the trigger is entered.
        /// </summary>
        event System.EventHandler<ColliderEventArgs> OnTriggerEnteredEvent;

        /// <summary>
        /// Event that is called when the trigger is remained in.
        /// </summary>
        event System.EventHandler<ColliderEventArgs> OnTriggerStayEvent;

        /// <summary>
        /// Gets the active state.
        /// </summary>
        ICharacterMotionState ActiveState { get; }

        /// <summary>
        /// Gets the AnimatorWrapper that wraps Unity's animator
        /// </summary>
        AnimatorWrapper AnimatorWrapper { get; }

        /// <summary>
        /// Gets the MountToPointController that controls how objects are mounted
        /// </summary>
        MountToPointController MountToPointController { get; }

        /// <summary>
        /// Gets the Unity CharacterController
        /// </summary>
        CharacterController CharacterController { get; }

        /// <summary>
        ///  Gets the Unity Transform for the Character Controller
        /// </summary>
        Transform CharacterControllerTransform { get; }

        /// <summary>
        /// Gets the collision layers.
        /// </summary>
        LayerMask CollisionLayers { get; }

        /// <summary>
        /// Gets the gravity vector.
        /// </summary>
        Vector3 Gravity { get; }

        /// <summary>
        /// Gets the velocity.
        /// </summary>
        Vector3 Velocity { get; }

        /// <summary>
        /// Gets a smooth velocity approximation
        /// </summary>
        Vector3 SmoothVelocity { get; }

        /// <summary>
        /// Gets a value indicating whether this motion system is grounded.
        /// </summary>
        bool IsGrounded { get; }

        /// <summary>
        ///  Indicates whether the character was grounded last frame or not
        /// </summary>
        bool WasGrounded { get; }
        
        /// <summary>
        /// Gets the character controller top sphere center.
        /// </summary>
        Vector3 CharacterControllerTopSphereCenter { get; }

        /// <summary>
        /// Gets the character controller bottom sphere center.
        /// </summary>
        Vector3 CharacterControllerBottomSphereCenter { get; }

        /// <summary>
        /// Get the controller driving this state machine
        /// </summary>
        ICharacterInputController CharacterInputController { get; }

        /// <summary>
        /// Gets or sets a value indicating whether input should be accepted.
        /// </summary>
        bool UseInput { get; set; }

        /// <summary>
        /// Gets a value indicating whether input is being accepted.
        /// </summary>
        /// <value>A value indicating whether input is being accepted.</value>
        bool AcceptsInput { get; }
        
        /// <summary>
        /// Gets or sets a value indicating whether run should be available.
        /// </summary>
        bool RunEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether jump should be available.
        /// </summary>
        bool JumpEnabled { get; set; }
        
        /// <summary>
        /// Indicates that the character has a queued custom action to execute.
        /// </summary>
        bool HasQueuedAction { get; }

        /// <summary>
        /// Resets the motion system.
        /// </summary>
        void Reset();

        /// <summary>
        /// Adds the state.
        /// </summary>
        /// <param name="state">State.</param>
        void AddState(ICharacterMotionState state);

        /// <summary>
        /// Sets the velocity.
        /// </summary>
        /// <param name="velocity">Velocity.</param>
        void SetVelocity(Vector3 velocity);

        /// <summary>
        /// Resets the character controllers height relative to original height.
        /// </summary>
        void SetCharacterControllerHeight(float fraction);

        /// <summary>
        /// Called when the script should update.
        /// </summary>
        void OnUpdate();

        /// <summary>
        /// Called when the character enters a trigger volume.
        /// </summary>
        /// <param name="other">Other.</param>
        void OnTriggerEnter(Collider other);

        /// <summary>
        /// Called when the character is in a trigger volume.
        /// </summary>
        /// <param name="other">Other.</param>
        void OnTriggerStay(Collider other);
    }
}

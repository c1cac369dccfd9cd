using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represents and object that can be mounted.
    /// </summary>
    public interface IMountableCharacter
    {
        /// <summary>
        /// Event that is called when the animation reaches a certain time.
        /// </summary>
        event System.EventHandler<AnimationEventArgs> OnAnimationEventEvent;

        /// <summary>
        /// Event that is called when the mounting is entered.
        /// </summary>
        event System.EventHandler<System.EventArgs> OnMountEnteredEvent;

        /// <summary>
        /// Event that is called when the mount is exited.
        /// </summary>
        event System.EventHandler<System.EventArgs> OnMountExitedEvent;

        /// <summary>
        /// Gets the root transform of the character
        /// </summary>
        Transform RootTransform { get; }

        /// <summary>
        /// Adds a blocker that blocks the update of the character's motion system.
        /// </summary>
        /// <param name="blocker">The blocker</param>
        void AddUpdateBlocker(UpdateBlocker blocker);

        /// <summary>
        /// Remove a blocker that blocked the update of the character's motion system.
        /// </summary>
        /// <param name="blocker">The blocker</param>
        void RemoveUpdateBlocker(UpdateBlocker blocker);

        /// <summary>
        /// Enter a mount
        /// </summary>
        /// <param name="mount">The mount to enter</param>
        /// <param name="instant">If true the mount will be entered instantly.</param>
        bool EnterMount(IAIMount mount, bool instant);

        /// <summary>
        /// Exit any mount we are currently in
        /// </summary>
        /// <param name="instant">If true the mount will be exited instantly.</param>
        void ExitCurrentMount(bool instant);
    }
}

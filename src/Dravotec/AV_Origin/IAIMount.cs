using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for an object that a character(namely the <see cref="PlayerController"/>) can mount.
    /// Such as mounts or vehicles.
    /// </summary>
    public interface IAIMount
    {
        /// <summary>
        /// Event that is called when the animation reaches a certain time.
        /// </summary>
        event System.EventHandler<AnimationEventArgs> OnAnimationEventEvent;

        /// <summary>
        /// Location where the entering animation will end
        /// </summary>
        Transform EnterLocation { get; }

        /// <summary>
        /// Position to which the player must turn his head when mounting.
        /// </summary>
        Transform EnterLookAtLocation { get; }

        /// <summary>
        /// Get the mounttype.
        /// </summary>
        int MountType { get; }

        /// <summary>
        /// Get if the mount is mounted by the player.
        /// </summary>
        bool IsMounted { get; }

        /// <summary>
        /// Called if a character mounts the object.
        /// </summary>
        /// <param name="character">The IMountableCharacter scriptcontrolling the character.</param>
        /// <param name="playEnterAnimation">Has it started with playing the entering animation.</param>
        /// <param name="dismountAction">Action you can execute to dismount.</param>
        void Mount(IMountableCharacter character, bool playEnterAnimation, Action dismountAction);

        /// <summary>
        /// Called if a character dismounts the object.
        /// </summary>
        /// <param name="instant">Should the dismount animation play or happen instantly.</param>
        void Dismount(bool instant);
    }
}

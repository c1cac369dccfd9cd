using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Representation of a trigger that can be used to preformn an action.
    /// </summary>
    public interface ITrigger
    {
        /// <summary>
        /// Event that is called when the character has entered the trigger volume.
        /// </summary>
        event EventHandler<EventArgs> OnTriggerEnterEvent;

        /// <summary>
        /// Event that is called when the character has exited the trigger volume.
        /// </summary>
        event EventHandler<EventArgs> OnTriggerExitEvent;
    }
}

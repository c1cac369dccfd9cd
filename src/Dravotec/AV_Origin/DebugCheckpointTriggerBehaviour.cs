/*
 * Implements ITrigger with a 200 by 50 button drawn at the screen's top-left; each click raises
 * the enter event to its subscribers.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Used to debug a checkpoint trigger.
    /// </summary>
    public class DebugCheckpointTriggerBehaviour : MonoBehaviour, ITrigger
    {
        public event EventHandler<EventArgs> OnTriggerEnterEvent;
        public event EventHandler<EventArgs> OnTriggerExitEvent;

        private void OnGUI()
        {
            if (GUI.Button(new Rect(0, 0, 200, 50), "Debug Checkpoint Trigger"))
            {
                // The exit event is never raised from this class.
                EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
            }
        }
    }
}

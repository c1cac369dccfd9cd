/*
 * Implements ITrigger with a 200 by 50 button at the screen's top-left; each click raises the
 * enter event with empty arguments.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Used to debug trigger enter and exit events.
    /// </summary>
    public class DebugTriggerBehaviour : MonoBehaviour, ITrigger
    {
        public event EventHandler<EventArgs> OnTriggerEnterEvent;
        public event EventHandler<EventArgs> OnTriggerExitEvent;

        private void OnGUI()
        {
            if (GUI.Button(new Rect(0, 0, 200, 50), "Debug Trigger"))
            {
                // The exit event is never raised from this class.
                EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
            }
        }
    }
}

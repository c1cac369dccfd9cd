/*
 * Relays the death window's debug-resume event as a trigger: once gameplay starts it subscribes to
 * that window, and each resume raises enter then exit back to back.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DeathResumeTriggerBehaviour : MonoBehaviour, ITrigger
    {
        public event EventHandler<EventArgs> OnTriggerEnterEvent;
        public event EventHandler<EventArgs> OnTriggerExitEvent;

        private DeathWindowBehaviour _deathWindowBehaviour;

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _deathWindowBehaviour = gameState.GameplayBehaviour.deathWindowBehaviour;
                _deathWindowBehaviour.OnDebugResumeEvent += this.HandleResumeEvent;
            });
        }

        /// <summary>
        /// The window is only known after the gameplay-started callback runs, so the handler is
        /// removed only if that subscription happened.
        /// </summary>
        private void OnDestroy()
        {
            if (_deathWindowBehaviour != null)
            {
                _deathWindowBehaviour.OnDebugResumeEvent -= this.HandleResumeEvent;
            }
        }

        private void HandleResumeEvent( object sender, EventArgs e)
        {
            EventHelper.RaiseEvent(this, OnTriggerEnterEvent);
            EventHelper.RaiseEvent(this, OnTriggerExitEvent);
        }
    }
}

/*
 * Raises a trigger enter when gameplay starts, at a configurable start priority, and the matching
 * exit on destroy; checkpoint loads can suppress the enter.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class GameplayStartedTriggerBehaviour : MonoBehaviour, ITrigger
    {
        private bool _entered = false;

        [SerializeField] private bool _callWhenLoadingCheckpoint = true;
        [SerializeField] private bool _callWhenLoadingNewLevelCheckpoint = true;
        [SerializeField] private int _triggerPriority = (int)GameStartPriorities.defaultPriority;

        public event EventHandler<EventArgs> OnTriggerEnterEvent;
        public event EventHandler<EventArgs> OnTriggerExitEvent;

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                // Fires if checkpoint loads are allowed, if nothing is loading, or if new-level
                // loads are allowed and this is one; with the first flag off and the second on,
                // only a new-level checkpoint load fires.
                if (_callWhenLoadingCheckpoint || !gameState.GameBehaviour.CheckpointManager.IsLoading || 
                    (_callWhenLoadingNewLevelCheckpoint && gameState.GameBehaviour.CheckpointManager.IsLoadingNewLevelCheckpoint))
                {
                    EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
                    _entered = true;
                }
            }, (GameStartPriority)_triggerPriority);
        }

        private void OnDestroy()
        {
            // Exit is only raised to close an enter that was actually raised.
            if ( _entered )
            {
                EventHelper.RaiseEvent( this, OnTriggerExitEvent, EventArgs.Empty );
            }           
        }
    }
}

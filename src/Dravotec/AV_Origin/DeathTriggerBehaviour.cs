/*
 * Trigger volume that calls Die on the gameplay death behaviour when entered, passing the
 * serialized fall-death flag.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// GameTrigger that kills Character
    /// </summary>
    public class DeathTriggerBehaviour : TriggeredBehaviour
    {
        private DeathBehaviour _deathBehaviour;
        [SerializeField]
        private bool _isFallDeath = true;

        private void Start()
        {
            // The death behaviour is known only once gameplay has started; until then, entering
            // the trigger does nothing.
            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
            {
                _deathBehaviour = gameState.GameplayBehaviour.deathBehaviour;
            });
        }

        protected override void OnGameTriggerEnter()
        {
            if (_deathBehaviour != null)
            {
                _deathBehaviour.Die(_isFallDeath);
            }
        }

        /// <summary>
        /// Leaving the trigger has no effect.
        /// </summary>
        protected override void OnGameTriggerExit()
        {
        }
    }
}

/*
 * Kills the player through the death behaviour captured when gameplay starts, passing _isFallDeath
 * through to Die. Executing before that callback does nothing because of the null check.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DeathCommandBehaviour : CommandBehaviour
    {
        private DeathBehaviour _deathBehaviour;
        [SerializeField] bool _isFallDeath = true;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _deathBehaviour = gameState.GameplayBehaviour.deathBehaviour;
            });
        }

        protected override void DoExecute()
        {
            if (_deathBehaviour != null)
            {
                _deathBehaviour.Die(_isFallDeath);
            }
        }
    }
}

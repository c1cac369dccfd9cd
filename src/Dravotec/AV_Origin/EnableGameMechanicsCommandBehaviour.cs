/*
 * Switches the torch and grapple mechanics on or off in game mechanics settings captured at
 * gameplay start.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EnableGameMechanicsCommandBehaviour : CommandBehaviour
    {
        [Header("Torch")]
        [SerializeField] bool _changeTorchEnabled;
        [SerializeField] bool _newTorchEnabled;
        [Header("Grapple")]
        [SerializeField]bool _changeGrappleEnabled;
        [SerializeField] bool _newGrappleEnabled;

        private GameMechanicsSettings _gameMechanicsDisabler;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _gameMechanicsDisabler = gameState.GameplayBehaviour.gameMechanicsSettings;
            });
        }

        protected override void DoExecute()
        {
            // Only mechanics whose change flag is set are written. With _changeTorchEnabled false,
            // the torch keeps its setting whatever _newTorchEnabled holds. The settings reference
            // is not null-checked, so gameplay must have started.
            if (_changeTorchEnabled)
            {
                _gameMechanicsDisabler.TorchEnabled = _newTorchEnabled;
            }
            if (_changeGrappleEnabled)
            {
                _gameMechanicsDisabler.GrappleEnabled = _newGrappleEnabled;
            }
        }
    }
}

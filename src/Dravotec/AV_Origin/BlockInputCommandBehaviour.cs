/*
 * Blocks interaction for a timed window after the command executes. Once gameplay starts,
 * IsBlocked is registered as a blocker predicate on the interactable controller and/or the
 * grapple-target controller, depending on the two flags. DoExecute arms a countdown, Update drains
 * it by frame time, and IsBlocked reports true while time remains. OnDestroy removes the same
 * predicates using the stored game state and reads the flags again, so the flags should not change
 * after gameplay starts.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class BlockInputCommandBehaviour : CommandBehaviour
    {
        private GameState _gameState;

        [SerializeField] private bool _blockInteractables = true;
        [SerializeField] private bool _blockGrappleInteractables = true;
        [SerializeField] private float _blockTime = 1f;

        /// <summary>
        /// Negative means idle; any value at or below zero makes IsBlocked return false.
        /// </summary>
        private float _blockTimeLeft = -1f;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _gameState = gameState;
                if (_blockInteractables)
                {
                    gameState.InteractableController.AddInteractionBlocker(IsBlocked);
                }
                if (_blockGrappleInteractables)
                {
                    gameState.WhipTargetsInteractableController.AddInteractionBlocker(IsBlocked);
                }
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_gameState != null)
            {
                if (_blockInteractables)
                {
                    _gameState.InteractableController.RemoveInteractionBlocker(IsBlocked);
                }
                if (_blockGrappleInteractables)
                {
                    _gameState.WhipTargetsInteractableController.RemoveInteractionBlocker(IsBlocked);
                }
            }
        }

        private void Update()
        {
            if (_blockTimeLeft > 0f)
            {
                _blockTimeLeft -= Time.deltaTime;
            }
        }

        protected override void DoExecute()
        {
            _blockTimeLeft = _blockTime;
        }

        private bool IsBlocked()
        {
            return _blockTimeLeft > 0f;
        }
    }

}

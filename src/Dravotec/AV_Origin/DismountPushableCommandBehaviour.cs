/*
 * Dismounts the current pushable through the pushable controller taken from game state when
 * gameplay starts. DoExecute does nothing before then or when nothing is mounted, so it can be
 * executed at any time.
 */
using Dravotec.Common.Pushables;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Dismounts a pushable if currently mounted.
    /// </summary>
    public class DismountPushableCommandBehaviour : CommandBehaviour
    {
        private IPushableController _pushableController;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _pushableController = gameState.PushableControllerBehaviour.PushableController;
            });
        }

        protected override void DoExecute()
        {
            if (_pushableController != null && _pushableController.IsMounted)
            {
                _pushableController.Dismount();
            }
        }

    }
}

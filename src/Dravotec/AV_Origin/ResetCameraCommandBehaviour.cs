/*
 * Resets the third-person camera through a ResetCameraCommand built at gameplay start with
 * _relativeAngle. DoExecute calls it without a null check, so it must only run after gameplay has
 * started.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ResetCameraCommandBehaviour : CommandBehaviour
    {
        [SerializeField] float _relativeAngle = 0f;

        private ResetCameraCommand _cameraCommand;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
				_cameraCommand = new ResetCameraCommand(gameState.ThirdPersonCamera.ThirdPersonCamera, _relativeAngle);
            });
        }

        protected override void DoExecute()
        {
            _cameraCommand.Execute();
        }
    }
}

/*
 * Leaves the active camera blend over _transitionTime seconds. The blend system comes from game
 * state at gameplay start. The command does nothing until then, or when the blend system reports
 * no camera blender.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ExitBlendCameraCommandBehaviour : CommandBehaviour
    {
        private CameraBlendSystem _cameraBlendSystem;
        [SerializeField] private float _transitionTime = 2f;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _cameraBlendSystem = gameState.GameplayBehaviour.cameraBlendSystem;
            });
        }

        protected override void DoExecute()
        {
            if (_cameraBlendSystem != null && _cameraBlendSystem.HasCameraBlender)
            {
                _cameraBlendSystem.ExitBlend(_transitionTime, true);
            }

        }
    }
}

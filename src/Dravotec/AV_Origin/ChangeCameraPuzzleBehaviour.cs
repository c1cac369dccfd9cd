using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A puzzle that blends the gameplay camera to its own camera while the player is in it, and
    /// back when the player leaves it. Player input is blocked during the blend, puzzle input is
    /// not.
    /// </summary>
    public abstract class ChangeCameraPuzzleBehaviour : PuzzleBehaviour
    {
        [Header("Camera")]
        [SerializeField]
        private Camera _puzzleCamera;
        [SerializeField]
        private float _transitionTime = 1f;

        private CameraBlendSystem _cameraBlendSystem;
        private CameraBlender _cameraBlender;

        /// <summary>
        /// The puzzle camera only gives the pose to blend to, so it does not render itself.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _puzzleCamera.enabled = false;
        }

        protected override void OnGameplayStarted(GameState gameState)
        {
            _cameraBlendSystem = gameState.GameplayBehaviour.cameraBlendSystem;
            _cameraBlender = new CameraBlender(gameState.ThirdPersonCamera.Camera, gameState.ThirdPersonCamera.CameraTransform, _puzzleCamera, true, false, null, true);
        }

        protected override void OnEnteredPuzzle()
        {
            _cameraBlendSystem.BlendCamera(_cameraBlender, _transitionTime);
        }

        protected override void OnExitedPuzzle()
        {
            if (_cameraBlendSystem.CameraBlender == _cameraBlender)
            {
                _cameraBlendSystem.ExitBlend(_transitionTime, true);
            }
        }
    }
}

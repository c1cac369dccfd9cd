using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Modifies topics with actor names by blending the camera when the topic starts.
	/// The modifier should be placed on the camera then, when a topic start the specified actor name, it will start to blend in the camera.
	/// </summary>
    public class ChangeCameraTopicCommandModifierBehaviour : MonoBehaviour, ITopicCommandModifier
    {
        #region MonoBehaviour
        /// <summary>
        /// The blend camera starts disabled; the blender is expected to drive it.
        /// </summary>
        void Awake()
        {
            _camera.enabled = false;
        }
        #endregion

        #region ITopicCommandModifier
        /// <summary>
        /// Adds a camera blend only for topics whose actor NameKey equals the configured name
        /// exactly.
        /// </summary>
        public void ModifyTopicCommands(GameState gameState, IDialogueActor actor, List<ITopicCommand> startCommands, List<ICommand> endCommands)
        {
            if (actor.NameKey == _actorName)
            {
                startCommands.Add(new BlendCameraTopicCommand(gameState.GameplayBehaviour.cameraBlendSystem, GetCameraBlender(gameState), _blendTime));
            }
        }

        /// <summary>
        /// The blender is created once and cached, so the first caller's game state cameras are
        /// kept afterwards.
        /// </summary>
        public CameraBlender GetCameraBlender(GameState gameState)
        {
            return _cameraBlender ?? (_cameraBlender = new CameraBlender(
                                              gameState.ThirdPersonCamera.Camera,
                                              gameState.ThirdPersonCamera.CameraTransform,
                                              _camera,
                                              true,
                                              true,
                                              _focus,
                                              true,
                                              null,
                                              null,
                                              null));
        }
        #endregion

        #region Private
        [SerializeField]
        private string _actorName;

        [SerializeField]
        private Camera _camera;

        [SerializeField]
        private Transform _focus;

        [SerializeField]
        private float _blendTime;
        private CameraBlender _cameraBlender;
        #endregion
    }
}

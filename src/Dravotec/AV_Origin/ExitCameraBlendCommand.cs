using System;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Exits the current camera blend, optionally only when it belongs to a given blender.
    /// </summary>
    public class ExitCameraBlendCommand : ICommand {
        private readonly CameraBlendSystem _cameraBlendSystem;

        /// <summary>
        /// The easing function used for this blend.
        /// </summary>
        private readonly CameraBlender _cameraBlender;
        private readonly float _blendTime;

        public ExitCameraBlendCommand(CameraBlendSystem blendSystem, CameraBlender blender, float blendTime) {
            if(blendSystem == null) {
                throw new ArgumentNullException( "blendSystem" );
            }

            _cameraBlendSystem = blendSystem;
            // A null blender is allowed and means the exit is unconditional.
            _cameraBlender = blender;
            _blendTime = blendTime;
        }

        public void Execute() {
            //Exit the blender if:
            //A: We don't have a source blender (ie. we're exiting unconditionally)
            //B: The input source blender is the current blender.
            if (_cameraBlendSystem.HasCameraBlender) {
                if(_cameraBlendSystem.CameraBlender == _cameraBlender || _cameraBlender == null) {
                    _cameraBlendSystem.ExitBlend( _blendTime, true );
                }
            }
        }
    }
}

/*
 * Wraps a single CameraBlendSystem.BlendCamera call as a fire-and-forget ICommand. The blender and
 * duration are fixed at construction and passed on unchanged each time Execute runs. It reports no
 * progress, so callers cannot wait on the blend through this object.
 */
using System;

namespace Dravotec.AV_Origin {
    public class BlendCameraCommand : ICommand {
        private readonly CameraBlendSystem _cameraBlendSystem;

        /// <summary>
        /// The easing function used for this blend.
        /// </summary>
        private readonly CameraBlender _cameraBlender;
        private readonly float _blendTime;

        public BlendCameraCommand(CameraBlendSystem blendSystem, CameraBlender blender, float blendTime) {
            if(blendSystem == null) {
                throw new ArgumentNullException( "blendSystem" );
            }

            if(blender == null) {
                throw new ArgumentNullException( "blender" );
            }

            _cameraBlendSystem = blendSystem;
            _cameraBlender = blender;
            _blendTime = blendTime;
        }

        public bool OverridesDefaultTopicTime {
            get {
                return false;
            }
        }

        /// <summary>
        /// Always false because Execute hands the blend off and tracks nothing of its own.
        /// </summary>
        public bool IsExecuting {
            get {
                return false;
            }
        }
        
        public void Execute() {
            _cameraBlendSystem.BlendCamera(_cameraBlender, _blendTime);
        }
    }
}

using System;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Blends the camera in when its topic starts and back out when the topic stops. It runs for
    /// the whole topic and leaves the topic's length to the spoken line.
    /// </summary>
    public class BlendCameraTopicCommand : ITopicCommand {
        private readonly CameraBlendSystem _cameraBlendSystem;
        private readonly CameraBlender _cameraBlender;
        private readonly float _blendTime;

        public BlendCameraTopicCommand(CameraBlendSystem blendSystem, CameraBlender blender, float blendTime) {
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

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set; }

        public bool OverridesDefaultTopicTime {
            get {
                return false;
            }
        }

        public float CurrentTopicTime {
            get {
                return 0f;
            }
        }

        public void Execute() {
            IsExecuting = true;
            _cameraBlendSystem.BlendCamera(_cameraBlender, _blendTime);
        }

        public void Update() {
        }

        /// <summary>
        /// Blends out only while this command's blender is still the current one, so a blend that
        /// a later topic started is kept.
        /// </summary>
        public void Stop() {
            if(!IsExecuting) {
                return;
            }

            IsExecuting = false;
            if(_cameraBlendSystem.CameraBlender == _cameraBlender) {
                _cameraBlendSystem.ExitBlend(_blendTime, false);
            }
            EventHelper.RaiseEvent(this, doneEvent);
        }
    }
}

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Blends the camera in when its topic starts and back out when the topic stops. It runs for
    /// the whole topic and leaves the topic's length to the spoken line.
    /// </summary>
    public class BlendCameraTopicCommand : ITopicCommand {
        private readonly BlendCameraCommand _blendCommand;

        /// <summary>
        /// Exits only while this command's blender is still the current one, so a blend that a
        /// later topic started is kept.
        /// </summary>
        private readonly ExitCameraBlendCommand _exitCommand;

        public BlendCameraTopicCommand(CameraBlendSystem blendSystem, CameraBlender blender, float blendTime) {
            _blendCommand = new BlendCameraCommand(blendSystem, blender, blendTime);
            _exitCommand = new ExitCameraBlendCommand(blendSystem, blender, blendTime);
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set; }

        public bool OverridesDefaultTopicTime {
            get {
                return _blendCommand.OverridesDefaultTopicTime;
            }
        }

        public float CurrentTopicTime {
            get {
                return 0f;
            }
        }

        public void Execute() {
            IsExecuting = true;
            _blendCommand.Execute();
        }

        public void Update() {
        }

        public void Stop() {
            if(!IsExecuting) {
                return;
            }

            IsExecuting = false;
            _exitCommand.Execute();
            EventHelper.RaiseEvent(this, doneEvent);
        }
    }
}

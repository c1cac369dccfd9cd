/*
 * Turns off a torch only if it is currently ignited, then raises doneEvent at once from Execute.
 * Update and Stop do nothing, so completion is reported only from Execute.
 */
namespace Dravotec.AV_Origin {
    public class DisableTorchCommand : ILatentCommand {
        ITorch _torch;

        public DisableTorchCommand(ITorch torch) {
            _torch = torch;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set;}

        public void Execute() {
            if(_torch.IsIgnited) {
                _torch.Disable();
            }
            EventHelper.RaiseEvent( this, doneEvent );
        }

        public void Update() {

        }

        public void Stop() {

        }
    }
}

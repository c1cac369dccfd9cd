/*
 * Lights a torch only if it is not already ignited and raises doneEvent at once from Execute.
 * Update and Stop are empty, so completion is reported only there.
 */
namespace Dravotec.AV_Origin {
    public class IgniteTorchCommand : ILatentCommand {
        ITorch _torch;

        public IgniteTorchCommand( ITorch torch ) {
            _torch = torch;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set;}

        public void Execute() {
            if( _torch.IsIgnited == false ) {
                _torch.Ignite();
            }
            EventHelper.RaiseEvent( this, doneEvent );
        }

        public void Update() {

        }

        public void Stop() {

        }
    }
}

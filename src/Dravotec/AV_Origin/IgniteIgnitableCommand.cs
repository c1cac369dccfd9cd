/*
 * Ignites an IIgnitable if it reports IsIgnitable, and completes in Execute either way.
 * IsExecuting is cleared and doneEvent raised right after the check, so an object that cannot be
 * ignited still ends the command.
 */
using System;

namespace Dravotec.AV_Origin {
    public class IgniteIgnitableCommand : ILatentCommand {
        private IIgnitable _ignitable;

        public IgniteIgnitableCommand(IIgnitable ignitable) {
            if(ignitable == null) {
                throw new ArgumentNullException( "ignitable" );
            }
            _ignitable = ignitable;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;
        void ILatentCommand.Update() {
            //Nothing to do here. Instant ignite.
        }

        public bool IsExecuting { get; private set; }

        public void Execute() {
            if(_ignitable.IsIgnitable) {
                _ignitable.Ignite();
            }
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
        }

        /// <summary>
        /// Stop raises doneEvent again even after Execute has finished.
        /// </summary>
        public void Stop() {
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
        }
    }
}

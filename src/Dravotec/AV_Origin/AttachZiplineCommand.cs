/*
 * Attaches a controller to a zipline and finishes within Execute. The attach fraction is read from
 * the DynamicFloat's Value only when Execute runs, not at construction. After the Attach call,
 * IsExecuting is cleared and doneEvent is raised synchronously. Stop also raises doneEvent, so a
 * listener can receive it again if Stop follows Execute.
 */
using System;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin {
    public class AttachZiplineCommand : ILatentCommand {
        private readonly IZiplineController _ziplineController;
        private readonly IZipline _zipline;
        /// <summary>
        /// Kept as a DynamicFloat and read through Value at execution, so whatever value it holds
        /// at that moment is the one passed to Attach.
        /// </summary>
        private readonly DynamicFloat _attachFraction;

        public AttachZiplineCommand(IZiplineController ziplineController, IZipline zipline, DynamicFloat attachFraction) {
            if(ziplineController == null) {
                throw new ArgumentNullException("ziplineController");
            }

            if(zipline == null) {
                throw new ArgumentNullException("zipline");
            }

            if(attachFraction == null) {
                throw new ArgumentNullException("attachFraction");
            }

            _ziplineController = ziplineController;
            _zipline = zipline;
            _attachFraction = attachFraction;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        void ILatentCommand.Update() {
            //No update needed. We're done instantly.
        }

        public bool IsExecuting { get; private set; }

        public void Execute() {
            _ziplineController.Attach(_zipline, _attachFraction.Value);

            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
        }

        public void Stop() {
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
        }
    }
}

using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Raised with a checkpoint reached; the sender is the checkpoint.
    /// </summary>
    public class CheckpointEventArgs : EventArgs
    {
    }
}

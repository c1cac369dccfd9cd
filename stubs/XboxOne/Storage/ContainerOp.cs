// Stand-in for the Xbox One Storage plugin's container operations: the status, result and count a finished call reports.
namespace Storage
{
    public class ContainerOp
    {
        public ConnectedStorageStatus Status { get; } = ConnectedStorageStatus.RequestSucceeded;

        public bool Success { get { return Status == ConnectedStorageStatus.RequestSucceeded; } }

        public uint Result { get; }

        public int TotalResults { get; internal set; }
    }
}

// Stand-in for the Xbox One Storage plugin's CreateConnectedStorageOp: whether the storage was made, and the result code.
namespace Storage
{
    public class CreateConnectedStorageOp
    {
        public bool Success { get; private set; }

        public uint Result { get; private set; }

        internal CreateConnectedStorageOp(bool success, uint result)
        {
            Success = success;
            Result = result;
        }
    }
}

// Stand-in for the Xbox One Storage plugin's ConnectedStorageStatus: the status the compiled callers test for.
namespace Storage
{
    public enum ConnectedStorageStatus
    {
        RequestSucceeded
    }
}

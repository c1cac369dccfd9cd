/*
 * Outcomes a PS4 delete error handler reports back: succeeded, failed, or retry.
 */
namespace Dravotec
{
    public enum PS4DeleteErrorHandleTypes
    {
        Succes,
        Failed,
        Retry
    }
}

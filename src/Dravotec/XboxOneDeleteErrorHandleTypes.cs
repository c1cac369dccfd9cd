/*
 * Delete outcomes an Xbox One handler returns through XboxOneOnHandleDeleteError.
 */
namespace Dravotec
{
    public enum XboxOneDeleteErrorHandleTypes
    {
        Succes,
        Failed,
        Retry
    }
}

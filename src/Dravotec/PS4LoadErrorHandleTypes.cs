/*
 * Outcomes a load error handler passes back: success, failure or retry.
 */
namespace Dravotec
{
    public enum PS4LoadErrorHandleTypes
    {
        Succes,
        Failed,
        Retry
    }
}

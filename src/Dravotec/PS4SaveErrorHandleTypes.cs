/*
 * Save outcomes a handler returns through PS4OnHandleSaveError: success, failure or retry.
 */
namespace Dravotec
{
    public enum PS4SaveErrorHandleTypes
    {
        Succes,
        Failed,
        Retry
    }
}

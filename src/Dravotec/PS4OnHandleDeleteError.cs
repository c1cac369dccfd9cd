/*
 * Callbacks through which each PS4 error handler method returns the outcome it chose for that
 * operation.
 */
namespace Dravotec
{
    public delegate void PS4OnHandleDeleteError(PS4DeleteErrorHandleTypes handleType);
    public delegate void PS4OnHandleHasDataError(PS4HasDataErrorHandleTypes handleType);
    public delegate void PS4OnHandleLoadError(PS4LoadErrorHandleTypes handleType);
    public delegate void PS4OnHandleSaveError(PS4SaveErrorHandleTypes handleType);
}

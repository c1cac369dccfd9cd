/*
 * Handles PS4 storage errors per operation: each method receives the error kind and code, then
 * answers through a callback with success, failure or retry.
 */
namespace Dravotec
{
    public interface IPS4DataStorageErrorHandler
    {
        void HandleSaveError(PS4SaveErrorTypes saveError, int errorCode, PS4OnHandleSaveError callback);
        void HandleLoadError(PS4LoadErrorTypes loadError, int errorCode, PS4OnHandleLoadError callback);
        /// <summary>
        /// Unlike the other three methods, this one takes its error code as a uint.
        /// </summary>
        void HandleHasDataError(PS4HasDataErrorTypes hasDataError, uint ps4ErrorCode, PS4OnHandleHasDataError callback);
        void HandleDeleteError(PS4DeleteErrorTypes deleteError, int errorCode, PS4OnHandleDeleteError callback);
    }
}

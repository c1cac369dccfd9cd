/*
 * Mirrors the PS4 error handler for Xbox One and adds a ConnectedStorageStatus argument for save
 * and delete; each method answers through its own callback.
 */
using Storage;

namespace Dravotec
{
    public interface IXboxOneDataStorageErrorHandler
    {
        /// <summary>
        /// The save status is nullable, so a save error can arrive without a status, while delete
        /// always passes one.
        /// </summary>
        void HandleSaveError(XboxOneSaveErrorTypes saveError, int errorCode, ConnectedStorageStatus? status, XboxOneOnHandleSaveError callback);
        void HandleLoadError(XboxOneLoadErrorTypes loadError, int errorCode, XboxOneOnHandleLoadError callback);
        void HandleHasDataError(XboxOneHasDataErrorTypes hasDataError, int errorCode, XboxOneOnHandleHasDataError callback);
        void HandleDeleteError(XboxOneDeleteErrorTypes deleteError, int errorCode, ConnectedStorageStatus status, XboxOneOnHandleDeleteError callback);
    }
}

/*
 * Holds the four Xbox One handler callback delegates together with the save outcome and save error
 * enums.
 */
namespace Dravotec
{
    public delegate void XboxOneOnHandleDeleteError(XboxOneDeleteErrorHandleTypes handleType);
    public delegate void XboxOneOnHandleHasDataError(XboxOneHasDataErrorHandleTypes handleType);
    public delegate void XboxOneOnHandleLoadError(XboxOneLoadErrorHandleTypes handleType);
    public delegate void XboxOneOnHandleSaveError(XboxOneSaveErrorHandleTypes handleType);

    public enum XboxOneSaveErrorHandleTypes
    {
        Succes,
        Failed,
        Retry
    }

    /// <summary>
    /// Besides the generic Error, this adds a second save error kind that the PS4 save errors do
    /// not have.
    /// </summary>
    public enum XboxOneSaveErrorTypes
    {
        Error,
        FailedConvertBinary
    }
}

/*
 * Error kinds and handler outcomes for Xbox One delete, has-data and load operations; each of the
 * three error enums has exactly one value.
 */
namespace Dravotec
{
    public enum XboxOneDeleteErrorTypes
    {
        Error
    }

    public enum XboxOneHasDataErrorTypes
    {
        Error
    }

    /// <summary>
    /// As on PS4, the two success outcomes also say whether data exists.
    /// </summary>
    public enum XboxOneHasDataErrorHandleTypes
    {
        SuccesNoData,
        SuccesWithData,
        Failed,
        Retry
    }

    public enum XboxOneLoadErrorTypes
    {
        Error
    }

    public enum XboxOneLoadErrorHandleTypes
    {
        Succes,
        Failed,
        Retry
    }
}

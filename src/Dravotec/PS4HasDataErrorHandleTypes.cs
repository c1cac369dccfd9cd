/*
 * Has-data outcomes; both success values also state whether data exists.
 */
namespace Dravotec
{
    public enum PS4HasDataErrorHandleTypes
    {
        SuccesNoData,
        SuccesWithData,
        Failed,
        Retry
    }
}

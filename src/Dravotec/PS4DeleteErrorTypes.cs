/*
 * Kinds of delete error passed to the PS4 handler, including the case with no data.
 */
namespace Dravotec
{
    public enum PS4DeleteErrorTypes
    {
        Error,
        FailedNoData
    }
}

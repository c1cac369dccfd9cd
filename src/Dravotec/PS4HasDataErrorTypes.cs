/*
 * The single has-data error kind given to HandleHasDataError on PS4.
 */
namespace Dravotec
{
    public enum PS4HasDataErrorTypes
    {
        Error
    }
}

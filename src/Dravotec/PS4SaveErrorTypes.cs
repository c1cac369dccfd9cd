/*
 * Save error kinds given to HandleSaveError, including lack of space and an unmounted target.
 */
namespace Dravotec
{
    public enum PS4SaveErrorTypes
    {
        Canceled,
        Error,
        NoSpace,
        NotMounted
    }
}

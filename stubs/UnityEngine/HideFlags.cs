// Stand-in for UnityEngine.HideFlags: how an object is hidden from the editor and from saving; the stand-in keeps the value only.
namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }
}

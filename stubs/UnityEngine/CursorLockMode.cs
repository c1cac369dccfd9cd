// Stand-in for UnityEngine.CursorLockMode: how the cursor is held (Unity's values).
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }
}

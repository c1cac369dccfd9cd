// Stand-in for UnityEngine.CollisionFlags: where a CharacterController.Move touched something (Unity's values).
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }
}

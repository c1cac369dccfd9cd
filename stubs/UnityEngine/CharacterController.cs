// Stand-in for UnityEngine.CharacterController.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
    }
}

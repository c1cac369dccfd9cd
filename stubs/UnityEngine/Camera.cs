// Stand-in for UnityEngine.Camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}

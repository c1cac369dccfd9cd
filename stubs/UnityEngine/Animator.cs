// Stand-in for UnityEngine.Animator.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}

// Stand-in for UnityEngine.RuntimeAnimatorController.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}

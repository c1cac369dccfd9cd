// Stand-in for UnityEngine.StateMachineBehaviour.
namespace UnityEngine
{
    public class StateMachineBehaviour : Object
    {
    }
}

// Stand-in for UnityEngine.NavMeshAgent.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
    }
}

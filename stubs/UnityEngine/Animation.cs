// Stand-in for UnityEngine.Animation.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}

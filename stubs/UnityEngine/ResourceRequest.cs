// Stand-in for UnityEngine.ResourceRequest.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
    }
}

// Stand-in for UnityEngine.ResourceRequest: a Resources.LoadAsync, done at once.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset)
        {
            this.asset = asset;
            Complete();
        }

        public Object asset { get; private set; }
    }
}

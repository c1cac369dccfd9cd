// Stand-in for UnityEngine.AsyncOperation: an operation (such as a scene load) that completes on a later frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public float progress { get; private set; }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}

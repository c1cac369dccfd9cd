// Stand-in for the Xbox One plugins' UnityAOT.ActionAsyncOp: the result code of a finished action; freeing the handle has nothing to release.
namespace UnityAOT
{
    public class ActionAsyncOp
    {
        public uint Result { get; }

        internal ActionAsyncOp(uint result)
        {
            Result = result;
        }

        public void FreeHandle()
        {
        }
    }
}

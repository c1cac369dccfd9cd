// Stand-in for UnityEngine.WaitForSeconds: resumes a coroutine once the scaled game time has run on that long.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

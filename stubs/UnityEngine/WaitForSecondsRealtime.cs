// Stand-in for UnityEngine.WaitForSecondsRealtime: resumes a coroutine once that much unscaled time has run.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            until = Time.realtimeSinceStartup + time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
}

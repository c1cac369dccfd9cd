// Stand-in for UnityEngine.Coroutine: a running coroutine; the engine resumes it when what it yielded is done.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool finished;
        object waitingFor;
        int readyFrame;
        float readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal void WaitFor(object instruction)
        {
            waitingFor = instruction;
            readyFrame = Time.frameCount + 1;
            if (instruction is WaitForSeconds) readyTime = Time.time + ((WaitForSeconds)instruction).seconds;
        }

        internal bool Ready(Phase phase)
        {
            if (waitingFor is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (waitingFor is Coroutine) return ((Coroutine)waitingFor).finished;
            if (waitingFor is AsyncOperation) return ((AsyncOperation)waitingFor).isDone;
            if (Time.frameCount < readyFrame) return false;
            if (waitingFor is WaitForSeconds) return Time.time >= readyTime;
            // Any other yield resumes at the next Update; Unity resumes WaitForFixedUpdate after
            // FixedUpdate.
            return true;
        }
    }
}

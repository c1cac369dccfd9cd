// Stand-in for UnityEngine.StackTraceUtility: the current call stack, real, one frame a line from this call outward.
using System;

namespace UnityEngine
{
    public static class StackTraceUtility
    {
        public static string ExtractStackTrace()
        {
            string[] frames = Environment.StackTrace.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string trace = string.Empty;
            for (int i = 1; i < frames.Length; i++) trace += frames[i].Trim() + "\n";
            return trace;
        }
    }
}

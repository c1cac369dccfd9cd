using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A message from Unity's log, as <see cref="Application.logMessageReceived"/> gives it.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(string logString, string stackTrace, LogType type)
        {
            LogString = logString;
            StackTrace = stackTrace;
            Type = type;
        }

        public string LogString { get; private set; }
        public string StackTrace { get; private set; }
        public LogType Type { get; private set; }
    }
}

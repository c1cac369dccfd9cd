// Stand-in for UnityEngine.Debug: the log goes to standard output and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log, Environment.StackTrace); }

        /// <summary>
        /// The context is ignored in this stub, whereas Unity uses it to link the log entry to that
        /// object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }

        public static void LogWarning(object message) { Write(message, LogType.Warning, Environment.StackTrace); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Write(message, LogType.Error, Environment.StackTrace); }

        public static void LogError(object message, Object context) { LogError(message); }

        internal static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace); }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Log(text, stackTrace ?? "", type);
        }
    }
}

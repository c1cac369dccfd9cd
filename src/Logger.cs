/*
 * Prints UTC-timestamped messages to the Unity console, dropping any message whose level is above
 * the static LogLevel threshold.
 */
using UnityEngine;
using System;

public static class Logger
{
    public static void Log(string message, ELogLevel level = ELogLevel.Normal, UnityEngine.Object context = null)
    {
        string timeStamp = DateTime.UtcNow.ToString("dd MMM yyyy HH:mm:ss.fff");

        // Enum order sets severity, and LogLevel starts as Critical, so only Critical messages
        // print until it is raised.
        if (level <= LogLevel)
        {
            UnityEngine.Debug.Log(String.Format("[{0} UTC] {1}", timeStamp, message), context);
        }
    }

    public static ELogLevel LogLevel
    {
        get;
        set;
    }

    public enum ELogLevel 
    { 
        Critical,
        Normal,
        Informative,
        Verbose
    }
}

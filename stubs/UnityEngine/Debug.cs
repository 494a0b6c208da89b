// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The kind of a log line (values as in Unity).
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    /// <summary>
    /// Logging; lines go to the console, to EngineLoop.log and to Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        #region Properties
        /// <summary>False unless the host says otherwise (EngineLoop.SetDebugBuild).</summary>
        public static bool isDebugBuild
        {
            get { return EngineLoop.debugBuild; }
        }
        #endregion

        #region Logging
        public static void Log(object message)
        {
            EngineLoop.AddLog(LogType.Log, Text(message), string.Empty);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            EngineLoop.AddLog(LogType.Warning, Text(message), string.Empty);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            EngineLoop.AddLog(LogType.Error, Text(message), string.Empty);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.AddLog(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
        #endregion
    }
}

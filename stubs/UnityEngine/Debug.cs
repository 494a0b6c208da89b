// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>The kind of a log line (values as in Unity).</summary>
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	/// <summary>Logging; lines go to EngineLoop.log and the console.</summary>
	public static class Debug
	{
		public static bool isDebugBuild => false;

		public static void Log(object message) => EngineLoop.AddLog(LogType.Log, message);
		public static void LogWarning(object message) => EngineLoop.AddLog(LogType.Warning, message);
		public static void LogError(object message) => EngineLoop.AddLog(LogType.Error, message);
		public static void LogException(Exception exception) => EngineLoop.AddLog(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
	}
}

// Stand-in for Unity's Debug: log lines go to the console; drawing is a no-op.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild => true;
		static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		public static void Log(object message) => Write("", message);
		/// <summary>
		/// The context object is ignored and lines only go to standard output with a prefix, where
		/// Unity's console links the entry to that object.
		/// </summary>
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("LogWarning: ", message);
		public static void LogWarning(object message, Object context) => Write("LogWarning: ", message);
		public static void LogError(object message) => Write("LogError: ", message);
		public static void LogError(object message, Object context) => Write("LogError: ", message);
		public static void LogException(Exception exception) => Write("LogException: ", exception);
		public static void LogException(Exception exception, Object context) => Write("LogException: ", exception);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => Write("LogWarning: ", string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => Write("LogError: ", string.Format(format, args));
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
	}
}

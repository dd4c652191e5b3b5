// Stand-in for UnityEngine.Debug: the console log, which the host may silence.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool enabled = true;

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		static void Write(string level, object message)
		{
			if (enabled) Console.WriteLine(level + message);
		}
	}
}

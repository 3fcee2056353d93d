// Stand-in for Unity's Debug: log lines go to Console.Error only when Host.Verbose is set.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		static void Write(string kind, object message)
		{
			if (Host.Verbose) Console.Error.WriteLine(kind + message);
		}
	}
}

// Stand-in for Unity's Application: LoadLevel (done at the end of the frame), the loaded level, Quit request, a writable dataPath, isEditor as the host sets it.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;
		internal static string levelName = "";
		internal static int levelIndex = -1;
		internal static bool quit;
		internal static bool editor;
		static string data;

		public static void LoadLevel(string name) { pendingLevel = name; }

		public static string loadedLevelName { get { return levelName; } }

		public static void Quit() { quit = true; }

		public static bool isEditor { get { return editor; } }
		public static bool isPlaying { get { return true; } }

		public static string dataPath
		{
			get
			{
				if (data == null)
				{
					data = Path.Combine(Path.GetTempPath(), "engine-standin-" + Environment.ProcessId);
					Directory.CreateDirectory(data);
				}
				return data;
			}
		}

		internal static void Reset()
		{
			pendingLevel = null;
			levelName = "";
			levelIndex = -1;
			quit = false;
			editor = false;
			if (data != null && Directory.Exists(data)) Directory.Delete(data, true);
			data = null;
		}
	}
}

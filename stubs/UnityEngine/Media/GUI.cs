// Stand-in for Unity's IMGUI (GUI, GUISkin, ScriptableObject): records what OnGUI draws and answers the host's clicks.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public sealed class GUISkin : ScriptableObject
	{
	}

	public class GUI
	{
		static GUISkin s_Skin;

		// The text the host clicked, for the OnGUI pass running now (null when none, or once used).
		internal static string s_Click;

		public static GUISkin skin
		{
			get { if ((object)s_Skin == null) s_Skin = new GUISkin(); return s_Skin; }
			set { s_Skin = value; }
		}

		public static void Label(Rect position, string text) { Host.Drawn.Add(text); }

		public static bool Button(Rect position, string text)
		{
			Host.Drawn.Add(text);
			return Clicked(text);
		}

		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			int result = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				Host.Drawn.Add(texts[i]);
				if (Clicked(texts[i])) result = i;
			}
			return result;
		}

		static bool Clicked(string text)
		{
			if (s_Click == null || s_Click != text) return false;
			s_Click = null;
			return true;
		}
	}
}

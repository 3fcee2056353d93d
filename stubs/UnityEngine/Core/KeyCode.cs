// Stand-in for Unity's KeyCode: the keyboard and mouse key names with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32, L = 108, M = 109, RightControl = 305, LeftControl = 306, Mouse0 = 323
	}
}

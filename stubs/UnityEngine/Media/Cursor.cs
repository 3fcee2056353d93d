// Stand-in for Unity's Cursor: lock mode and visibility are kept.
namespace UnityEngine
{
	public enum CursorLockMode { None = 0, Confined = 2 }

	public class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}
}

// Stand-in host side for Unity's Screen: lets the host set the screen size (800x600 after Host.Reset).
using UnityEngine;

public static partial class Host
{
	public static void ScreenSize(int width, int height) { Screen.SetResolution(width, height, Screen.fullScreen); }
}

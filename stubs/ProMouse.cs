// Stand-in for the ProMouse cursor plugin: reads and moves the stand-in's mouse position (window pixels, origin bottom-left).
using UnityEngine;

public class ProMouse
{
	public static ProMouse Instance { get; } = new ProMouse();

	public Vector2 GetLocalMousePosition() { return Input.mousePosition; }

	public void SetCursorPosition(int x, int y) { Host.Mouse(new Vector3(x, y, 0f)); }
}

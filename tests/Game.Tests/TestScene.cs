using System.Linq;
using UnityEngine;

// The builders and input steps the test classes share (`using static TestScene;`).
public static class TestScene
{
	// The screen's centre (800 x 600): the walk pad's rest, where the player stands still.
	public static readonly Vector3 Centre = new Vector3(400, 300, 0);

	// The stage examples/Stage builds, the mouse on the screen's centre, run for the given frames
	// (about 60 for its opening transition to give the player control).
	public static Stage Play(int frames)
	{
		Stage s = StageScene.Build();
		Host.Mouse(Centre);
		Host.Frames(frames);
		return s;
	}

	// The player put at (x, y), at rest.
	public static void Put(Stage s, float x, float y = 0.7f)
	{
		s.player.transform.position = new Vector3(x, y, 0);
		s.player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	// The mouse on a world point of the stage.
	public static void Aim(Stage s, float x, float y) { Host.Mouse(s.camera.WorldToScreenPoint(new Vector3(x, y, 0))); }

	// An active object, a root or the child of an inactive root (then woken when the root is).
	public static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = Host.Object(name, parent);
		go.SetActive(true);
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A new inactive object at (x, y) in its parent: add its components, then switch it on, as a scene loads.
	public static GameObject Obj(string name, float x, float y, Transform parent = null)
	{
		GameObject go = Host.Object(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// The same with a box collider, on a layer.
	public static GameObject Obj(string name, float x, float y, float w, float h, bool trigger, string layer = "Default", Transform parent = null)
	{
		GameObject go = Obj(name, x, y, parent);
		go.layer = LayerMask.NameToLayer(layer);
		Box(go, w, h, trigger);
		return go;
	}

	public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return box;
	}

	// A trigger area that reports the player, as the stage's areas are built (its hit manager is added next).
	public static GameObject Area(string name, float x, float y, float w, float h)
	{
		GameObject go = Obj(name, x, y, w, h, true, "Ignore Raycast");
		go.AddComponent<Test2_HitOR_Player>();
		return go;
	}

	public static bool Played(string clip) { return Host.Played.Any(c => c != null && c.name == clip); }

	public static void Press(KeyCode key, int frames)
	{
		Host.Key(key, true);
		Host.Frames(frames);
		Host.Key(key, false);
	}

	// Frames until done (at most max); the frames run.
	public static int Until(System.Func<bool> done, int max = 300)
	{
		int n = 0;
		while (!done() && n < max) { Host.Frame(); n++; }
		return n;
	}
}

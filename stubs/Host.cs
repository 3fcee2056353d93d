// Stand-in for Unity's player as the host sees it: tests and the example drive the engine stand-in through this class (not Unity API).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Host
{
	public static bool Verbose { get; set; }
	public static Action<string> SceneLoader { get; set; }
	public static List<string> LoadedLevels { get; } = new List<string>();
	// Whether the game runs in the editor (Application.isEditor); false again after Reset.
	public static bool Editor { get { return Application.editor; } set { Application.editor = value; } }

	// A new run: no objects (prefabs too), time 0, input released, PlayerPrefs empty, no level loaded.
	public static void Reset()
	{
		Engine.Clear();
		Time.Reset();
		Input.Reset();
		PlayerPrefs.DeleteAll();
		Application.Reset();
		LayerMask.Reset();
		LoadedLevels.Clear();
		SceneLoader = null;
		UnityEngine.Random.Seed(0);
		Physics2D.ResetWorld();
		ResetMedia();
		TwitterService.Reset();
	}

	public static void Frame(float dt = 1f / 60f) { Engine.Frame(dt); }

	public static void Frames(int n, float dt = 1f / 60f)
	{
		for (int i = 0; i < n; i++) Engine.Frame(dt);
	}

	// A prefab asset: out of the scene (not found, no messages) until instantiated; children added under it are too.
	public static GameObject Prefab(string name) { return new GameObject(name, true, true); }

	// A new inactive scene object: add components, set fields, then SetActive(true), as a scene loads.
	public static GameObject Object(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name, false, false);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static void Key(KeyCode key, bool down) { Input.Set(key, down); }
	public static void MouseButton(int button, bool down) { Input.Set(KeyCode.Mouse0 + button, down); }
	public static void Mouse(Vector3 screenPos) { Input.mouse = screenPos; }
	public static void Axis(string name, float value) { Input.SetAxis(name, value); }
	public static void Touches(params Touch[] touches) { Input.touchList = (Touch[])touches.Clone(); }
	public static void Acceleration(Vector3 value) { Input.accel = value; }
}

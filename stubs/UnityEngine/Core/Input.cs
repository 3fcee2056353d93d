// Stand-in for Unity's Input: keys, mouse, axes, touches and acceleration as the host sets them; Down/Up only in the frame the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 accel;

		internal static void Set(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		internal static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame()
		{
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
		}

		internal static void Reset()
		{
			keys.Clear();
			lastKeys.Clear();
			axes.Clear();
			mouse = Vector3.zero;
			touchList = new Touch[0];
			accel = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>
		/// An axis never set reads 0 here, while Unity throws ArgumentException for an axis not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static Vector3 acceleration { get { return accel; } }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Unity also has Moved = 1 and Stationary = 2, which this stub lacks.
	/// </summary>
	public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }
}

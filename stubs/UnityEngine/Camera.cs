// Stand-in for Unity's Camera and Screen: orthographic mapping between world, viewport and screen; Render draws nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? fixedAspect;

		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }
		public float depth { get; set; }

		public float aspect
		{
			get { return fixedAspect ?? (float)Screen.width / Screen.height; }
			set { fixedAspect = value; }
		}

		// The first enabled camera on an active object.
		public static Camera main
		{
			// Unlike Unity, which also needs the MainCamera tag, any enabled camera on an active
			// object qualifies here.
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled) return c;
				return null;
			}
		}

		public void Render() { }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 local = new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (orthographicSize * aspect) + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
	}

	public sealed class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 600;
		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size applies at once here, while Unity applies a resolution switch only when
			// the current frame is finished.
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset() { SetResolution(800, 600, false); }
	}
}

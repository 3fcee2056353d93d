/*
 * Renders a chosen camera on demand into a RenderTexture and copies the pixels into a new
 * Texture2D, keeping the latest result in a static field. The static entry points depend on Awake
 * having set Instance.
 */
using UnityEngine;

public class Test2_CaptureScreenShot : MonoBehaviour {
	
	public static Test2_CaptureScreenShot Instance;

	// 最後に撮影したテクスチャ
	static Texture2D memoTexture;

	public Camera camera;
	public RenderTexture renderTexture;

	// メモされてるTexture2Dを返す
	public static Texture2D GetScreenShot() {
		if (memoTexture != null) {
			Destroy (memoTexture);
		}
		return memoTexture = Instance._GetScreenShot();
	}

	public static Texture2D GetScreenShotNotUpdate() {
		return memoTexture;
	}

	void Awake () {
		Instance = this;
	}
	
	public Texture2D _GetScreenShot () {
		camera.enabled = true;
		camera.targetTexture = renderTexture;
		// ReadPixels copies from the active RenderTexture, so it is set before rendering and
		// cleared afterwards. The camera is disabled again so it only renders when asked.
		RenderTexture.active = renderTexture;
		camera.Render ();
		Texture2D tex = new Texture2D (renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect(0, 0, tex.width, tex.height), 0, 0);
		tex.Apply ();
		camera.targetTexture = null;
		RenderTexture.active = null;
		camera.enabled = false;
		return tex;
	}

}

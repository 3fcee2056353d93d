/*
 * Keeps a width-by-height grid of prefab copies as children of this object, in the editor as well
 * as in play. UpdateChecker holds the settings applied on the last pass. The first pass with a
 * prefab, a change of mode or prefab, or a change of width or height rebuilds every child, while a
 * spacing change only moves them. The snapshot is refreshed after each pass, but not while prefab
 * is null, because CantMake then stops Update in both modes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Test2_ItemRepeater : MonoBehaviour {

	public enum RepeatMode{
		Prefab,
		Sprite,
	}

	public RepeatMode repeatMode;

	public GameObject prefab;

	public int width = 2;
	public int height = 2;
	public Vector2 distance = new Vector2(1,1);

	private UpdateChecker updateChecker = new UpdateChecker();

	private class UpdateChecker {
		private bool once = false;
		private RepeatMode repeatMode;
		private GameObject prefab;
		private int width = -1;
		private int height = -1;
		private Vector2 distance = new Vector2(-1,1);

		public bool AtFirst(Test2_ItemRepeater script) {
			bool aFirst = !once;
			once = true;
			return aFirst;
		}

		public bool IsObjectUpdated(Test2_ItemRepeater script) {
			bool updated = false;
			updated |= !(repeatMode == script.repeatMode);
			updated |= prefab != script.prefab;
			return updated;
		}

		public bool IsDistanceUpdated(Test2_ItemRepeater script) {
			bool updated = false;
			updated |= (script.distance != distance);
			return updated;
		}

		public bool IsNumUpdated(Test2_ItemRepeater script) {
			bool updated = false;
			updated |= !(width == script.width);
			updated |= !(height == script.height);
			return updated;
		}

		public void DoUpdate(Test2_ItemRepeater script) {
			repeatMode = script.repeatMode;
			prefab = script.prefab;
			distance = script.distance;
			width = script.width;
			height = script.height;
		}

		public bool CantMake(Test2_ItemRepeater script) {
			if (script.repeatMode == RepeatMode.Prefab) {
				if (script.prefab == null) {
					return true;
				}
			} else if(script.repeatMode == RepeatMode.Sprite) {
				return script.prefab == null;
			} else {
				return false;
			}
			return false;
		}
	}

	GameObject[,] childlen = new GameObject[0,0];
	void Update () {
		// Negative sizes are clamped to zero, which gives an empty grid.
		if (width < 0) {
			width = 0;
		}
		if (height < 0) {
			height = 0;
		}

		if (updateChecker.CantMake (this)) {
			return;
		}

		// AtFirst sets its flag when called, so it fires on the first frame that gets past
		// CantMake.
		if (updateChecker.AtFirst (this) 
			|| updateChecker.IsObjectUpdated (this)) {
			RenewObject ();
		} else if(updateChecker.IsNumUpdated(this)){
			RenewNum ();
		} else if (updateChecker.IsDistanceUpdated (this)) {
			RenewDistance ();
		}

		updateChecker.DoUpdate (this);

	}

	private void RenewDistance() {
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				Vector3 local = childlen [y, x].transform.localPosition;
				// Spacing starts at the parent's origin and z is kept. For example, distance
				// (1.5,2) puts row 1, column 2 at x 3, y 2.
				local.x = distance.x * x;
				local.y = distance.y * y;
				childlen [y, x].transform.localPosition = local;
			}
		}
	}

	//数の調整
	private void RenewNum() {
		RenewObject ();
	}

	//prefabの変更
	private void RenewObject() {
		// Removes any children, not only ones made here, at most 100 per call.
		for (int i = 0; i < 100; i++) {
			if (transform.childCount == 0) {
				break;
			}
			DestroyImmediate (transform.GetChild(0).gameObject);
		}
		childlen = new GameObject[height,width];

		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				childlen [y, x] = Instantiate (prefab);
				childlen [y, x].transform.parent = transform;
			}
		}

		RenewDistance ();
	}
}

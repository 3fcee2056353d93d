/*
 * Copies the points of related edge colliders into a LineDrawer as its vertices. It redraws every
 * frame in the editor but only once, at Start, in play mode. Nothing happens before Start builds
 * the collider getter, or when the getter reports no change.
 */
using UnityEngine;

[ExecuteInEditMode]
//後付けでメッシュを付けて、それの軌跡を計算する
public class Test2_CoasterShapeController : MonoBehaviour
{

	private Library.EditablePolygon2D.LineDrawer lineDrawer;
	private MeshFilter meshFilter;
	private Test2I_EdgeColliderGetter edgeColliderGetter;

	private void Start ()
	{
		edgeColliderGetter = new Test2I_EdgeColliderGetter(GetComponent<EdgeCollider2D>());
		lineDrawer = GetComponent<Library.EditablePolygon2D.LineDrawer> ();
		meshFilter = GetComponent<MeshFilter> ();
		meshFilter.sharedMesh = null;

		MakeMesh ();
	}

	void Update ()
	{
		if (Application.isPlaying) {
			return;
		}
		MakeMesh ();
	}

	//関連する全エッジコライダーから、
	private void MakeMesh() {
		if (edgeColliderGetter == null) {
			return;
		}

		if (!edgeColliderGetter.HasDiff ()) {
			return;
		}

		Vector2[] newVertices = edgeColliderGetter.GetPoints_Related ();

		lineDrawer.SetVertexCount (newVertices.Length);

		for (int i = 0; i < newVertices.Length; i++) {
			Vector3 p = new Vector3 (newVertices [i].x, newVertices [i].y, 0.0f);
			lineDrawer.SetPosition (i, p);
		}
	}

	private void OnDisable ()
	{
		if (meshFilter.sharedMesh != null) {
			if (Application.isPlaying) {
				Destroy (meshFilter.sharedMesh);
			} else {
				// DestroyImmediate is used outside play mode, where Destroy is not allowed.
				DestroyImmediate (meshFilter.sharedMesh);
			}
		}
	}
}

/*
 * Builds a mesh at startup from two separate triangles, each in its own submesh, and assigns it to
 * this object's MeshFilter.
 */
using UnityEngine;

public class Test2_MeshTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		MeshFilter filter = GetComponent<MeshFilter> ();

		Mesh mesh = new Mesh ();

		int[] triA = new int[] {0,1,2 };
		int[] triB = new int[] {3,4,5 };

		Vector3[] vertices = new Vector3[6];
		Vector2[] uvs = new Vector2[6];

		vertices [0] = new Vector3 (0f,0f,0f);
		vertices [1] = new Vector3 (0f,1f,0f);
		vertices [2] = new Vector3 (1f,1f,0f);

		vertices [3] = new Vector3 (1f,0f,0f);
		vertices [4] = new Vector3 (1f,1f,0f);
		vertices [5] = new Vector3 (2f,1f,0f);

		for (int i = 0; i < uvs.Length; i++) {
			// Vector3 converts to Vector2 by dropping z, so each UV equals the vertex x,y; vertex
			// 5 at (2,1,0) gets UV (2,1).
			uvs[i] = vertices[i];
		}

		mesh.vertices = vertices;
		mesh.uv = uvs;

		// This must come before SetTriangles so that submesh index 1 exists.
		mesh.subMeshCount = 2;

		mesh.SetTriangles (triA, 0);
		mesh.SetTriangles (triB, 1);

		mesh.RecalculateBounds ();
		mesh.RecalculateNormals ();

		filter.sharedMesh = mesh;

	}
}

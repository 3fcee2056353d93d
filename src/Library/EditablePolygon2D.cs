/*
 * Holds LineDrawer, a line drawn from points. LineDrawer keeps the line's points, set the way a
 * LineRenderer's are, and on each change builds from them a band mesh `width` wide into the
 * MeshFilter on its object (a new mesh when the filter has none); the texture runs along the line.
 */
using UnityEngine;

namespace Library {
	public static class EditablePolygon2D {

		public class LineDrawer : MonoBehaviour {
			public float width = 1.0f;

			private Vector3[] points = new Vector3[0];

			public void SetVertexCount(int count) {
				System.Array.Resize(ref points, count);
				BuildMesh();
			}

			public void SetPosition(int index, Vector3 position) {
				points[index] = position;
				BuildMesh();
			}

			// Two vertices per point, one on each side of the line, and two triangles per segment.
			private void BuildMesh() {
				MeshFilter meshFilter = GetComponent<MeshFilter>();
				Mesh mesh = meshFilter.sharedMesh;
				if (mesh == null) {
					mesh = new Mesh();
					meshFilter.sharedMesh = mesh;
				}

				int count = points.Length;
				Vector3[] vertices = new Vector3[count * 2];
				Vector2[] uv = new Vector2[count * 2];
				int[] triangles = new int[Mathf.Max(0, count - 1) * 6];
				float length = 0;
				for (int i = 0; i < count; i++) {
					// The band's side at a point is square to the line through its neighbours.
					Vector3 dir = points[Mathf.Min(i + 1, count - 1)] - points[Mathf.Max(i - 1, 0)];
					Vector3 side = new Vector3(-dir.y, dir.x, 0).normalized * (width / 2);
					if (i > 0) {
						length += ((Vector2)(points[i] - points[i - 1])).magnitude;
					}
					vertices[i * 2] = points[i] + side;
					vertices[i * 2 + 1] = points[i] - side;
					uv[i * 2] = new Vector2(length, 1);
					uv[i * 2 + 1] = new Vector2(length, 0);
				}
				for (int i = 0; i < count - 1; i++) {
					int v = i * 2;
					triangles[i * 6] = v;
					triangles[i * 6 + 1] = v + 2;
					triangles[i * 6 + 2] = v + 1;
					triangles[i * 6 + 3] = v + 1;
					triangles[i * 6 + 4] = v + 2;
					triangles[i * 6 + 5] = v + 3;
				}

				mesh.Clear();
				mesh.vertices = vertices;
				mesh.uv = uv;
				mesh.triangles = triangles;
				mesh.RecalculateBounds();
			}
		}
	}
}

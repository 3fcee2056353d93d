// Stand-in for Unity's Mesh: keeps vertices, uv, normals and per-submesh triangles; bounds and normals are computed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum MeshTopology { Points = 5 }

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Vector3[] m_Normals = new Vector3[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() { }

		public Bounds bounds { get; set; }
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
				if (value < m_SubMeshes.Count) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in m_SubMeshes) all.AddRange(t);
				return all.ToArray();
			}
			// Neither this setter nor SetTriangles checks the indices, while Unity refuses a count
			// that is not a multiple of 3 or an index past the vertex count.
			set { m_SubMeshes = new List<int[]> { (int[])value.Clone() }; }
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= m_SubMeshes.Count)
			{
				Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
				return;
			}
			m_SubMeshes[submesh] = (int[])triangles.Clone();
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Normals = new Vector3[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		// Each vertex gets the normalized sum of the face normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			foreach (int[] t in m_SubMeshes)
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 face = Vector3.Cross(m_Vertices[t[i + 1]] - m_Vertices[t[i]], m_Vertices[t[i + 2]] - m_Vertices[t[i]]);
					n[t[i]] += face; n[t[i + 1]] += face; n[t[i + 2]] += face;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}
	}
}

// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer, LineRenderer, MeshFilter, TextMesh, Projector): nothing is drawn; values are kept.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; m_Instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
		}

		// As in Unity, reading material(s) gives this renderer its own copies of the shared materials, made once.
		public Material material
		{
			get { Instance(); return m_Materials[0]; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])m_Materials.Clone(); }
			set { sharedMaterials = value; m_Instanced = true; }
		}

		void Instance()
		{
			if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Material" } };
			if (m_Instanced) return;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
			m_Instanced = true;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
		/// <summary>
		/// An index past the vertex count throws IndexOutOfRangeException here, while Unity reports
		/// an out-of-bounds error.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}

	public sealed class Projector : Behaviour
	{
	}
}

// Stand-in for Unity's Material and Shader: property values are kept by name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, ComputeBuffer> m_Buffers = new Dictionary<string, ComputeBuffer>();

		public Material(Shader shader)
		{
			this.shader = shader;
			// Every material here starts with _Color white whatever the shader, while in Unity its
			// starting values come from the shader's property defaults.
			m_Colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Buffers = new Dictionary<string, ComputeBuffer>(source.m_Buffers);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 o; return m_Offsets.TryGetValue(propertyName, out o) ? o : Vector2.zero; }
		public void SetBuffer(string propertyName, ComputeBuffer buffer) { m_Buffers[propertyName] = buffer; }
		/// <summary>
		/// Does nothing and always reports success, while Unity readies the pass for drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}
}

// Stand-in for Unity's GPU calls (ComputeShader, ComputeBuffer, Graphics): buffers keep a copy of their data; no GPU work is done.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ComputeShader : Object
	{
		Dictionary<string, ComputeBuffer> m_Buffers = new Dictionary<string, ComputeBuffer>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) { m_Buffers[name] = buffer; }
		public void SetFloat(string name, float val) { m_Floats[name] = val; }
		public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ) { }
	}

	public sealed class ComputeBuffer
	{
		Array m_Data;

		/// <summary>
		/// count and stride are stored unchecked, while Unity rejects a stride that is not a
		/// positive multiple of 4.
		/// </summary>
		public ComputeBuffer(int count, int stride)
		{
			this.count = count;
			this.stride = stride;
		}

		public int count { get; private set; }
		public int stride { get; private set; }

		public void SetData(Array data) { m_Data = (Array)data.Clone(); }

		public void Release() { m_Data = null; }
	}

	public sealed class Graphics
	{
		public static void DrawProcedural(MeshTopology topology, int vertexCount) { }
	}
}

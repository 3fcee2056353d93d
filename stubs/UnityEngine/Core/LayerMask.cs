// Stand-in for Unity's LayerMask: the layer names of the run (Unity's built-ins, others from 8 on).
namespace UnityEngine
{
	public struct LayerMask
	{
		static string[] names = Defaults();

		static string[] Defaults()
		{
			string[] n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			return n;
		}

		internal static void Reset() { names = Defaults(); }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = System.Array.IndexOf(names, layerName);
			if (i >= 0) return i;
			for (i = 8; i < 32; i++)
				if (names[i] == null) { names[i] = layerName; return i; }
			return -1;
		}
	}
}

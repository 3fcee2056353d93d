// Stand-in for Unity's PhysicsMaterial2D: keeps friction.
namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		public float friction { get; set; } = 0.4f;
	}
}

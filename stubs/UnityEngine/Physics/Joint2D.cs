// Stand-in for Unity's 2D joints: they keep their values; nothing is simulated.
namespace UnityEngine
{
	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
	}

	public class DistanceJoint2D : AnchoredJoint2D
	{
		public float distance { get; set; } = 1f;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
	}
}

// Stand-in for Unity's Rigidbody2D and ForceMode2D: keeps velocity, mass and forces; Physics2D.Simulate moves the body.
namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody2D : Component
	{
		Vector2 vel;
		bool sleeping;
		internal Vector2 force;
		internal bool hasMove, hasTurn;
		internal Vector2 movePosition;
		internal float moveRotation;

		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public float angularVelocity { get; set; }

		public Vector2 velocity
		{
			get { return vel; }
			set { vel = value; sleeping = false; }
		}

		/// <summary>
		/// Reads and writes the transform at once; in Unity, Rigidbody2D.position is the body's own
		/// position, and the transform follows only after a physics update.
		/// </summary>
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }

		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			sleeping = false;
			if (mode == ForceMode2D.Impulse) vel += f / mass;
			else force += f;
		}

		public void MovePosition(Vector2 p) { movePosition = p; hasMove = true; sleeping = false; }
		public void MoveRotation(float angle) { moveRotation = angle; hasTurn = true; sleeping = false; }

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
	}
}

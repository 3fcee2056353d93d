/*
 * Flies a hook with the velocity given by SetValues, and on its first reported hit either drops it
 * with a cancel sound, when the struck collider carries Test2_HookCanceller, or pins it to the
 * struck object with a hit sound. While attached, each Update rebuilds the hook's world position
 * from an offset kept in the target's frame, then pulls sender and target together with a capped
 * spring force. SetValues must run before the first Update, which reads the components it looks
 * up.
 */
using UnityEngine;

public class Test2_HookSecondMain : MonoBehaviour {
	public Transform hookCenter;
	public bool isHookSecond;
	public AudioClip hookHitSound;
	public AudioClip hookCancelSound;

	private Test2_HookWire hookWire;
	private Test2_HitCollider hookCollider;

	private Rigidbody2D rigidbody2D;

	private Collider2D myCollider;

	private GameObject senderObject;
	private GameObject opponentObject;
	/// <summary>
	/// Offset from the target's origin, kept in the target's rotation and scale so the hook turns
	/// and scales with it.
	/// </summary>
	private Vector3 fromOpponentPosition;

	private AudioSource audioSource;

	private bool hitted = false;

	public float spring_k = 0.005f;
	public float springDefaultLength = 1.0f;

	public float powerMaxLength = 10.0f;

	/// <summary>
	/// spring_k starts below spring_k_min, so the first SpringPowerChange call lifts it to at least
	/// 500.
	/// </summary>
	public float spring_k_max = 2000;
	public float spring_k_min = 500;
	public float length_max = 6.0f;
	public float length_min = 0.2f;

	private PositionMove positionMove = new PositionMove();

	public bool HasOpponent() {
		return hitted;
	}

	void Start () {
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!hitted && hookCollider.IsHit) {

			if (IsHitCanceling(hookCollider.HitCollision.collider)) {
				RemoveHook();
				audioSource.PlayOneShot(hookCancelSound);
			} else {
				DoHitAction(hookCollider.HitCollision);
				hitted = true;
				audioSource.PlayOneShot(hookHitSound);
			}
		}
		if (hitted) {
			MoveHookPosition();
			AddSpringForce();
		}
	}

	public void RemoveHook() {
		hitted = false;
		Destroy(this.gameObject);
	}

	public void SetValues(GameObject sender, GameObject senderHand, Vector2 position, Vector2 velocity) {
		rigidbody2D = GetComponent<Rigidbody2D>();
		rigidbody2D.velocity = velocity;
		this.transform.position = new Vector3(position.x, position.y, this.transform.position.z);
		// Rotates relative to the current rotation so local up faces the flight direction:
		// velocity (1,0) gives -90 degrees, (0,1) gives 0.
		this.transform.Rotate(new Vector3(0.0f, 0.0f, -90.0f - Mathf.Atan2(-velocity.y, velocity.x)/ Mathf.PI * 180));
		hookWire = this.transform.FindChild("HookWire").GetComponent<Test2_HookWire>();
		hookWire.SetData(this.gameObject, senderHand);
		hookCollider = GetComponent<Test2_HitCollider>();
		myCollider = GetComponent<Collider2D>();
		senderObject = sender;
	}
	
	bool IsHitCanceling(Collider2D collider) {
		return collider.GetComponent<Test2_HookCanceller>() != null;
	}

	void DoHitAction(Collision2D collision) {
		Vector2 hitPosition = GetHitPosition(collision);
		Vector3 newHookPosition = new Vector3(hitPosition.x, hitPosition.y, this.transform.position.z);
		this.transform.position = newHookPosition;

		opponentObject = collision.gameObject;
		fromOpponentPosition = GetFromOpponentPosition(opponentObject, newHookPosition);

		/* 慣性で進むのを止める */
		rigidbody2D.velocity = new Vector2(0, 0);
	}

	Vector2 GetHitPosition(Collision2D collision) {
		Test2_HookLocater hookLocater = collision.gameObject.GetComponent<Test2_HookLocater>();
		if (hookLocater != null) {
			Vector2 oppPosition = hookLocater.GetPosition();
			// Steps back from the locater point along the hook's facing by the pivot-to-hookCenter
			// distance: at rotation 0 with hookCenter 0.5 away, the pivot lands 0.5 below it,
			// putting hookCenter on the point.
			float angle = (this.transform.rotation.eulerAngles.z - 90) / 180 * Mathf.PI;
			Vector2 dir = new Vector2(-Mathf.Cos(angle), -Mathf.Sin(angle));
			Vector2 moveDistance = -dir * (rigidbody2D.transform.position - hookCenter.position).magnitude;
			return oppPosition + moveDistance;
		} else {
			// With no contact whose otherCollider is this hook, a default ContactPoint2D is
			// returned.
			return GetContactPoint(collision, myCollider).point;
		}
	}

	Vector3 GetFromOpponentPosition(GameObject opponent, Vector3 worldPosition) {
		// The Vector3 converts with w = 0, so only rotation and scale apply; translation is
		// removed beforehand.
		return opponent.transform.worldToLocalMatrix * (worldPosition - opponent.transform.position);
	}

	ContactPoint2D GetContactPoint(Collision2D collision, Collider2D myCollider) {
		foreach (ContactPoint2D contact in collision.contacts) {
			if (contact.otherCollider == myCollider) {
				return contact;
			}
		}
		return new ContactPoint2D();
	}

	void AddSpringForce() {
		if (isHookSecond) {
			return;
		}
		// Unit direction from hook to sender; the sender is pushed against it and the target along
		// it.
		Vector3 vectorForceP = senderObject.transform.position - this.transform.position;
		Vector3 vectorForce = new Vector3(vectorForceP.x, vectorForceP.y, 0.0f);
		vectorForce /= vectorForce.magnitude;
		Rigidbody2D senderRigidbody2D = senderObject.GetComponent<Rigidbody2D>();
		Rigidbody2D opponentRigidbody2D = opponentObject.GetComponent<Rigidbody2D>();
		Test2_HookPowerCanceller senderCanceller = senderObject.GetComponent<Test2_HookPowerCanceller>();
		Test2_HookPowerCanceller opponentCanceller = opponentObject.GetComponent<Test2_HookPowerCanceller>();
		// Bodies lacking a Rigidbody2D or carrying Test2_HookPowerCanceller get no force.
		if (senderRigidbody2D != null && senderCanceller == null) {
			senderRigidbody2D.AddForce(-1f * vectorForce * spring_k * springLength(vectorForceP.magnitude) * Time.deltaTime);
		}
		if (opponentRigidbody2D != null && opponentCanceller == null) {
			opponentRigidbody2D.AddForce(vectorForce * spring_k * springLength(vectorForceP.magnitude) * Time.deltaTime);
		}
	}

	float springLength(float length) {
		// No pull inside the rest length; beyond it the excess is capped: rest length 1, distance
		// 4 gives 3, distance 15 gives 10.
		if (Mathf.Abs(length) < springDefaultLength) {
			return 0.0f;
		}
		return Mathf.Min(powerMaxLength, length - springDefaultLength);
	}

	void MoveHookPosition() {
		Vector3 newHookPosition = opponentObject.transform.localToWorldMatrix * fromOpponentPosition;
		newHookPosition += opponentObject.transform.position;
		// The pending move is applied once, then the offset is re-stored so the shift persists.
		newHookPosition += positionMove.GetMove3D();
		positionMove.Clear();
		this.transform.position = newHookPosition;
		fromOpponentPosition = GetFromOpponentPosition(opponentObject, this.transform.position);
	}

	public void SetNextMove(Vector2 dist) {
		positionMove.SetMove(dist);
	}

	public void SpringPowerChange(float kvalue, float lenvalue) {
		spring_k = Mathf.Max(spring_k_min, Mathf.Min(spring_k_max, spring_k + kvalue));
		springDefaultLength = Mathf.Max(length_min, Mathf.Min(length_max, springDefaultLength + lenvalue));
	}

	class PositionMove {
		private Vector2 move;

		public PositionMove() {

		}

		/// <summary>
		/// Overwrites, so only the last SetNextMove before an attached Update counts.
		/// </summary>
		public void SetMove(Vector2 dist) {
			move = dist;
		}

		public Vector2 GetMove2D() {
			return move;
		}

		public Vector3 GetMove3D() {
			return new Vector3(move.x, move.y);
		}

		public void Clear() {
			move = Vector2.zero;
		}
	}
}

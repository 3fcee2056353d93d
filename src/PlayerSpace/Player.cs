/*
 * Player body and movement primitives. Its ControlState is derived each time it is read, from the
 * wire and the foot trigger. The movement methods apply Rigidbody2D impulses or forces and turn
 * the sprite to face the motion. PlayerControl is initialised in OnEnable and advanced from
 * Update, and it decides which primitive to call for each input.
 */
using UnityEngine;

using FlickParser;

namespace PlayerSpace{
	public class Player : MonoBehaviour {
		// player control
		public PlayerControl playerControl;
		public GameObject SpriteObject;
		/// <summary>
		/// Priority when read: WIRE if a wire exists and reports a hit, else GROUND if the foot
		/// trigger reports a hit, else AIR.
		/// </summary>
		public enum CONTROLSTATE{GROUND, AIR, WIRE}
		[System.Serializable]
		public class Triggers{
			public TriggerListener footTrigger;
		}

		// triggers
		public Triggers triggers;

		// wire test
		public GameObject WirePrefab;
		private TestWire wire;

		// move parameter
		public CONTROLSTATE ControlState{
			// Computed on every read, so callers see the state at that moment and not a cached
			// one.
			get{
				if (wire && wire.IsHit) {
					return CONTROLSTATE.WIRE;
				}
				if (triggers.footTrigger.IsHit) {
					return CONTROLSTATE.GROUND;
				}
				return CONTROLSTATE.AIR;
			}
		}

		public bool HasWire{
			get{
				// Relies on Unity's object truth test, which is false once the wire object has
				// been destroyed.
				if (wire) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Starts true; the ChangeDir(false) in Start then turns the sprite to face left.
		/// </summary>
		private bool isRightDir = true;

		private Rigidbody2D rigidbody2d;
		private Vector2 startPosition;

		private void OnEnable(){
			// InputListeners each Init function
			playerControl.Init(this);

			rigidbody2d = GetComponent<Rigidbody2D>();
		}

		// Use this for initialization
		private void Start () {
			startPosition = transform.position;

			// Example: a localScale.x of 2 becomes -2, and isRightDir becomes false.
			ChangeDir (false);
		}
		
		// Update is called once per frame
		void Update () {
			playerControl.Update();

			// if out position
			if (transform.position.y < -60) {
				// Falling below y -60 teleports the player back to where Start found it; velocity
				// is left unchanged.
				ResetPosition ();
			}
		}

		public void ChangeDir(bool isRight){
			// Flips the x scale only when the facing changes and the current sign disagrees with
			// the new direction, so repeated calls never double-flip.
			if (isRightDir != isRight) {
				isRightDir = isRight;
				Vector3 scale = SpriteObject.transform.localScale;
				scale.x *= -1;
				if (isRight) {
					// left : 1
					if (SpriteObject.transform.localScale.x < 0) {
						SpriteObject.transform.localScale = scale;
					}
				}
				if (!isRight) {
					if (SpriteObject.transform.localScale.x > 0) {
						SpriteObject.transform.localScale = scale;
					}
				}
			}
		}

		public bool IsRightDir(){
			return isRightDir;
		}

		public void ResetPosition(){
			transform.position = startPosition;
		}

		private Vector2 GetAngleVector(float rad){
			return new Vector2 (Mathf.Cos (rad), Mathf.Sin (rad));
		}

		// constent velocity
		public void WalkControl(bool isRight, float speed){
			// Sets the horizontal speed instead of adding to it: the impulse is mass times the
			// speed difference, and the vertical speed is left alone.
			float velo_x = rigidbody2d.velocity.x;
			float to_x = speed * (isRight ? 1 : -1);

			// Example: current x velocity 2, moving right at speed 5 gives d = 3, and the impulse
			// 3 times mass brings x velocity to 5.
			float d = to_x - velo_x;

			rigidbody2d.AddForce (new Vector2 (d, 0) * rigidbody2d.mass, ForceMode2D.Impulse);
			ChangeDir (isRight);
		}

		public void MoveAirContorl(bool isRight ,float speed){
			float velo_x = rigidbody2d.velocity.x;
			float to_x = speed * (isRight ? 1 : -1);

			float d = to_x - velo_x;

			rigidbody2d.AddForce (new Vector2 (d, 0) * rigidbody2d.mass, ForceMode2D.Impulse);
			ChangeDir (isRight);
		}

		// constent power
		public void MoveWireControl(float angle, float power){
			// Uses the default ForceMode2D.Force, so this acts as a continuous push that must be
			// applied again each frame.
			rigidbody2d.AddForce(new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle)) * power);
			ChangeDir (Mathf.Cos (angle) >= 0);
		}

		public void JumpGroundControl(float maxPositoinX, float maxPositionY){
			// gravity velo = mgh
			float g = rigidbody2d.gravityScale * Mathf.Abs(Physics2D.gravity.y);
			// Speed needed to rise exactly maxPositionY: v = sqrt(2 g h). Example: g 9.81 and h 3
			// give about 7.67.
			float velo_y = Mathf.Sqrt (2 * g * maxPositionY);
			float to_y = rigidbody2d.mass * velo_y;

			// Time to the top of the jump: 7.67 / 9.81 is about 0.78 s.
			float jumpFrameX = velo_y / g;
			// Horizontal speed chosen to cover maxPositoinX by the top: 1.5 / 0.78 is about 1.92,
			// times mass.
			float to_x = rigidbody2d.mass * maxPositoinX / jumpFrameX;
				
			rigidbody2d.AddForce (new Vector2 (to_x, to_y), ForceMode2D.Impulse);
			ChangeDir (maxPositoinX >= 0);
		}

		// rad and speed
		public void JumpAirControl(float rad, float speed){
			// Adds velocity along rad on top of the current velocity; it does not replace it.
			Vector2 velo = new  Vector2 (Mathf.Cos (rad), Mathf.Sin (rad));
			velo *= speed;
			rigidbody2d.AddForce (velo * rigidbody2d.mass, ForceMode2D.Impulse);

			ChangeDir ( Mathf.Cos(rad) >= 0);
		}
			
		public void WireShoot(Vector2 position){
			// if alleady wire ,wire cut
			if(this.HasWire){
				this.WireCut();
			}
			// The new wire is parented to the player and given the target world point; the player
			// then turns toward that point.
			GameObject wireObject = Instantiate<GameObject> (WirePrefab);
			wireObject.transform.parent = this.transform;
			wire = wireObject.GetComponent<TestWire> ();
			wire.Init (this, position);
			ChangeDir( position.x - rigidbody2d.position.x >= 0);
		}

		public void WireCut(){
			// Destroy finishes at the end of the frame, and the wire field keeps the reference.
			if (wire) {
				Destroy (wire.gameObject);
			}
		}

	}
}

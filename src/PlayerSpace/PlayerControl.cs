/*
 * Maps parser events and per-frame updates to Player movement according to the selected wire, move
 * and jump modes. Tap, flick and long-touch handlers arrive through the listener events, and the
 * jump planes call JumpTapFunc. Update runs the gravity and air-resistance steps every frame. Init
 * must run before any event arrives, because every handler reads the stored player.
 */
using UnityEngine;
using FlickParser;

namespace PlayerSpace
{
	[System.Serializable]public class PlayerControl  {
		// player
		private Player player;

		// wire event mode
		public enum WIREMODE{GRABSCREEN , WIRETOGGLE, FLICKCUT};
		public WIREMODE wireMode;

		// move event mode
		public enum MOVEMODE{PUNICONONLY, GRAVITYPULL, GRAVITYONLY};
		public MOVEMODE moveMode;

		// jump event mode
		public enum JUMPMODE{GRAVITY, CHARTOUCH, BUTTON};
		public JUMPMODE jumpMode;
		public FlickParserListener jumpTouchPlane;
		public FlickParserListener jumpButtonPlane;

		// controller
		public float jumpGroundHeight = 3;
		public float jumpAirSpeed = 5;
		public float walkGroundSpeedMax = 5;
		public float moveAirSpeedMax = 8;
		public float moveWirePowerMax = 100;
		public float hookSpeed = 50;
		public float wireLengthMax = 300;
		public float AirRegistSpeedMax = 8;
		public float AirRegistPower = 100;
		public float puniLengthMax = 4;
		public float wirePowerK = 300;
		public float wireRevercePower = 100;
		/// <summary>
		/// Id of the long touch that shot the current wire in GRABSCREEN mode; -1 until one starts.
		/// </summary>
		private int currentLongTouchID;

		// artificial
		private GravityParser gravityParser = new GravityParser();

		// init 
		public void Init(Player player){
			// get player
			this.player = player;

			// Both a tap and the start of a long touch on either jump plane try to jump, so a
			// press that is held still jumps.
			this.jumpTouchPlane.TapEvent += JumpTapFunc;
			this.jumpTouchPlane.LongTouchStartEvent += JumpTapFunc;
			this.jumpButtonPlane.TapEvent += JumpTapFunc;
			this.jumpButtonPlane.LongTouchStartEvent += JumpTapFunc;
			currentLongTouchID = -1;
		}


		// artifical ============
		public void Update(){
			// Called from Player.Update; gravity input is applied before the air speed limit.
			GravityUpdateFunc ();
			AirRegistUpdateFunc ();
		}

		// get angle , from to
		private float GetAngleRadian(Vector2 from, Vector2 to){
			Vector2 vec = to - from;
			return Mathf.Atan2 (vec.y , vec.x);
		}

		public void JumpTapFunc(FlickParserArgs e){
			// if jumpmode is touchbutton or buttonmode, and controlstate is ground, jump
			bool isTouchJumpMode = jumpMode == JUMPMODE.CHARTOUCH || jumpMode == JUMPMODE.BUTTON;
			// The jump happens only on the ground, straight up, to jumpGroundHeight.
			if (isTouchJumpMode && player.ControlState == Player.CONTROLSTATE.GROUND) {
				
				player.JumpGroundControl (0, jumpGroundHeight);
			}
		}

		// control ==================================
		// control with touch
		public void TapFunc(FlickParserArgs e){
			Player.CONTROLSTATE state = player.ControlState;
			// State is read once before acting, so in WIRETOGGLE a single tap either shoots or
			// cuts, never both.
			if (wireMode == WIREMODE.WIRETOGGLE) {
				// if not wire shoot
				if (state != Player.CONTROLSTATE.WIRE) {
					player.WireShoot (e.startPoint);
				}
				// if hascore , wirecut
				if (state == Player.CONTROLSTATE.WIRE) {
					player.WireCut ();
				}
			}

			// FLICKCUT always shoots a new wire toward the tap; GRABSCREEN ignores taps here.
			if (wireMode == WIREMODE.FLICKCUT) {
				// if hascore , wirecut
				if (state == Player.CONTROLSTATE.WIRE) {
					player.WireCut ();
				}
				// nomally , wire shoot
				player.WireShoot (e.startPoint);
			}
		}

		public void FlickFunc(FlickParserArgs e){
			// Angle of the flick in world space, measured from the start to the latest point.
			float rad = GetAngleRadian(e.startPoint, e.currentPoint);

			if (player.ControlState == Player.CONTROLSTATE.GROUND) {
				// 0.5235988 rad=30degree
				float up = Mathf.PI / 6;
				// A flick left and downward (below -90 degrees) counts past 180 degrees, so it still jumps left.
				if (rad < -Mathf.PI / 2) {
					rad += Mathf.PI * 2;
				}

				// Clamps the angle to between 60 and 120 degrees. Example: a flick to the right (0
				// rad) becomes 60 degrees, and a flick to the left (pi) becomes 120 degrees.
				float limitRad = Mathf.Min (Mathf.Max (rad, Mathf.PI / 2 - up), Mathf.PI / 2 + up);
				// The horizontal reach is cos of the clamped angle times the height: with height
				// 3, a rightward flick gives 1.5 and a leftward one gives -1.5.
				player.JumpGroundControl (Mathf.Cos (limitRad) * jumpGroundHeight, jumpGroundHeight);
			}

			// While hanging in FLICKCUT mode, a flick launches along its own angle and then
			// releases the wire.
			if (player.ControlState == Player.CONTROLSTATE.WIRE && wireMode == WIREMODE.FLICKCUT) {
				player.JumpAirControl (rad, jumpAirSpeed);
				player.WireCut ();
			}
		}


		public void LongTouchStartFunc(FlickParserArgs e){
			// if grabscreen mode
			if (wireMode == WIREMODE.GRABSCREEN) {
				// The id is saved so only this same touch can cut the wire on release.
				currentLongTouchID = e.id;
				// if has wire ok
				if (player.HasWire) {
					player.WireCut ();
				}
				player.WireShoot (e.startPoint);
			}
		}

		public void LongTouchUpdateFunc(FlickParserArgs e){
			// punicon mode only
			if (moveMode == MOVEMODE.GRAVITYPULL || moveMode == MOVEMODE.PUNICONONLY) {
				// argment vector angle, distance
				float rad =  GetAngleRadian( e.startPoint, e.currentPoint );
				float dist = Vector2.Distance (e.startPoint, e.currentPoint);
				// Drag length is normalised to the range 0 to 1 and saturates at puniLengthMax.
				// Example: a drag of 2 with max 4 gives 0.5.
				float distK = Mathf.Min (1, dist / puniLengthMax);

				if (player.ControlState == Player.CONTROLSTATE.GROUND) {
					// divide x ,y[-1 ~ 1], and then mul by each power
					float moveK = distK * Mathf.Abs (Mathf.Cos (rad));
					float walkSpeed = moveK * walkGroundSpeedMax;
					bool isRight = Mathf.Cos (rad) > 0;
					player.WalkControl ( isRight , walkSpeed);
				}

				if (player.ControlState == Player.CONTROLSTATE.AIR) {
					float moveK = distK * Mathf.Abs (Mathf.Cos (rad));
					float moveSpeed = moveK * moveAirSpeedMax;
					bool isRight = Mathf.Cos (rad) > 0;
					player.MoveAirContorl (isRight , moveSpeed);
				}

				if (player.ControlState == Player.CONTROLSTATE.WIRE) {
					// On the wire, the whole drag vector becomes a pull force along its own angle,
					// not just the horizontal part.
					float power = distK * moveWirePowerMax;
					player.MoveWireControl (rad, power);
				}

			}

		}

		public void LongTouchEndFunc(FlickParserArgs e){
			// if grabscreen and this id
			if (wireMode == WIREMODE.GRABSCREEN && e.id == currentLongTouchID ) {
				// A long touch that ends with a different id leaves the wire in place.
				player.WireCut ();
			}

		}
			
	
		// gravity mode target
		private void GravityUpdateFunc(){
			// Both gravity modes tilt-steer; the sign of slope_x chooses the direction and its
			// size scales the speed.
			bool gravityMode = moveMode == MOVEMODE.GRAVITYPULL || moveMode == MOVEMODE.GRAVITYONLY;

			// if gravity mode false,return
			if (gravityMode) {
				// get slope x and slooe y
				float slope_x = gravityParser.GetSlopeX ();
				float slope_y = gravityParser.GetSlopeY ();

				if (player.ControlState == Player.CONTROLSTATE.GROUND) {
					// The ground and air speeds scale with the size of slope_x; on the wire the
					// push is always at full strength along the slope angle.
					float walkSpeed = Mathf.Abs (slope_x * walkGroundSpeedMax);
					bool isRight = slope_x > 0;
					player.WalkControl (isRight, walkSpeed);
				}
				if (player.ControlState == Player.CONTROLSTATE.AIR) {
					float moveSpeed = Mathf.Abs (slope_x * moveAirSpeedMax);
					bool isRight = slope_x > 0;
					player.MoveAirContorl (isRight, moveSpeed);
				}
				if (player.ControlState == Player.CONTROLSTATE.WIRE) {
					float power = Mathf.Abs (moveWirePowerMax);
					// Atan2 turns both slopes into a push direction.
					float rad = Mathf.Atan2 ( slope_y, slope_x );
					player.MoveWireControl (rad , power );
				}
			}
			// The shake jump is checked on its own, so it works whatever moveMode is set.
			if (jumpMode == JUMPMODE.GRAVITY) {
				bool isShake = gravityParser.IsShake ();

				if (player.ControlState == Player.CONTROLSTATE.GROUND && isShake) {
					player.JumpGroundControl (0, jumpGroundHeight);
				}

			}
		}



		private void AirRegistUpdateFunc(){
			// if air
			if (player.ControlState == Player.CONTROLSTATE.AIR) {
				// Applies only in the air and only when the speed is above AirRegistSpeedMax.
				Rigidbody2D rigidbody2d = player.GetComponent<Rigidbody2D> ();
				// over speed
				if (rigidbody2d.velocity.magnitude > AirRegistSpeedMax) {
					// Pushes toward the same direction capped at the maximum speed. Example:
					// velocity (10,0) with max 8 targets (8,0), so v = (-2,0).
					Vector2 preVelo = ( rigidbody2d.velocity );
					Vector2 to = preVelo.normalized * AirRegistSpeedMax;
					Vector2 v = to - preVelo;
					// The force is the size of the excess times AirRegistPower: 2 × 100 = 200 at
					// angle pi. Because MoveWireControl also turns the sprite, it faces against
					// the excess.
					player.MoveWireControl (Mathf.Atan2 (v.y, v.x), v.magnitude * AirRegistPower);
				}
			}
		}
	}
}

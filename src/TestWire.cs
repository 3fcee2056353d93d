/*
 * Draws a line from player to hook each frame; before the hook hits, the wire destroys itself past
 * the maximum length, and after a hit it pulls the player with a damped spring force.
 */
using UnityEngine;
using PlayerSpace;

public class TestWire : MonoBehaviour {

	public TestHook testHook;
	private bool _isHit = false;
	public bool IsHit{ get{ return this._isHit; }set{ this._isHit = value; } }
	private Rigidbody2D playerRigidbody2d;
	private Player player;
	private LineRenderer lineRenderer;

	// Use this for initialization
	public void Init (Player player,Vector2 hookPosition) {
		this.player = player;
		playerRigidbody2d = player.GetComponent<Rigidbody2D> ();
		lineRenderer = GetComponent<LineRenderer> ();
		Vector2 playerPosition = this.playerRigidbody2d.position;
		Vector2 toHook = (hookPosition - playerPosition);
		// Unit aim direction times hookSpeed, so launch speed does not depend on how far away the
		// touch was.
		Vector2 hookSpeed = (toHook / toHook.magnitude) * player.playerControl.hookSpeed;
		this.testHook.Init (playerPosition, hookSpeed);
	}

	// Update is called once per frame
	void Update () {

		Vector2 hitHookPosition = this.testHook.transform.position;
		lineRenderer.SetPosition (0, player.transform.position);
		lineRenderer.SetPosition (1, hitHookPosition);

		if (!testHook.hit) {
			float length = Vector2.Distance (hitHookPosition, playerRigidbody2d.position);
			if(length > this.player.playerControl.wireLengthMax){
				Destroy(this.gameObject);
			}
		}

		if (testHook.hit) {

			float k = player.playerControl.wirePowerK;
			Vector2 l = hitHookPosition - playerRigidbody2d.position;

			float k2 = player.playerControl.wireRevercePower;
			Vector2 v = playerRigidbody2d.velocity;

			// Spring pull toward the hook minus velocity damping; for example l=(3,0), k=2,
			// v=(1,0), k2=0.5 gives F=(5.5,0).
			Vector2 F = l * k - k2 * v;

			playerRigidbody2d.AddForce (F);
			_isHit = true;
		}
	}
}

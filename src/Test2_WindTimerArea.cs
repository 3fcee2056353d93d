/*
 * Runs a wind zone on a timer: after startTime it blows for onTime, rests for offTime and repeats,
 * counting Test2_TimeControl.DeltaTime. While blowing, each overlapping collider with a
 * Rigidbody2D is pushed by power and the AudioSource plays; in airMode the wind UI starts and ends
 * with the push, otherwise a texture offset scrolls.
 */
using UnityEngine;

public class Test2_WindTimerArea : MonoBehaviour {

	Test2_HitManager hitManager;

	public Vector2 power = new Vector2(0, 500);
	public bool switchOn = true;
	public float startTime = 1;
	public float onTime = 3;
	public float offTime = 5;

	AudioSource audioSorce;

	public GameObject textureObject;
	MeshRenderer textureRenderer;
	public float defaultTextureMovePar = 0.2f;
	public float textureMoveScale = 100;

	Test2_ActionGameUI actionGameUI;

	float timeSum = 0;

	public bool doMoveTexture = false;

	public bool airMode = false;
	bool befIsMovingAir = false;

	bool prevHit;
	bool prevWinding;

	// Use this for initialization
	void Start () {
		hitManager = GetComponent<Test2_HitManager>();
		audioSorce = GetComponent<AudioSource> ();

		if (textureObject != null) {
			textureRenderer = textureObject.GetComponent<MeshRenderer>();
		}
	}
	
	void FixedUpdate () {
		timeSum += Test2_TimeControl.DeltaTime;

		bool hit = false;
		if (IsMovingAir ()) {
			if (hitManager.IsHit) {
				foreach (Collider2D collider2d in hitManager.HitColliders) {
					if (collider2d.attachedRigidbody == null) continue;
					// Pushes are zeroed while the scaled delta is over 1 ms below the fixed step.
					bool isSlow = Test2_TimeControl.DeltaTime < Time.fixedDeltaTime - 0.001;
					collider2d.attachedRigidbody.AddForce(power * (isSlow ? 0 : Test2_TimeControl.DeltaTime));
					hit = true;
				}
			}
		}

		{
			if (IsMovingAir () && !audioSorce.isPlaying && hitManager.IsHit) {
				audioSorce.Play ();
			}
			// With offTime near 0 the sound also stops when nothing is inside.
			if ((!IsMovingAir () && audioSorce.isPlaying) || (!hitManager.IsHit && Mathf.Abs(offTime) < 0.001f)) {
				audioSorce.Stop ();
			}
		}

		if (airMode) {
			Vector2 power = hit ? this.power : this.power / 20;
			bool isSlow = Test2_TimeControl.IsSlow();
			bool shouldWind = !isSlow && hit;
			// StartWind runs each step something is pushed outside slow time; EndWind fires once
			// on leaving that state.
			if (shouldWind) {
				Test2_WindUI.StartWind(power);
				prevWinding = true;
			}
			if (!shouldWind && prevWinding) {
				Test2_WindUI.EndWind();
				prevWinding = false;
			}
		}
		prevHit = hitManager.IsHit;

		if (!airMode) {
			// Scrolling freezes while the scaled delta is below the frame delta.
			float scale = Test2_TimeControl.DeltaTime < Time.deltaTime ? 0 : Time.deltaTime;
			if (IsMovingAir ()) {
				MoveTexture (power * textureMoveScale * scale / Time.fixedDeltaTime);
			}
			else {
				MoveTexture (power * textureMoveScale * defaultTextureMovePar * scale / Time.fixedDeltaTime);
			}
		}

	}


	void MoveTexture(Vector2 move) {
		if (textureRenderer == null)
			return;

		Vector2 texturePosition = textureRenderer.material.mainTextureOffset;
		texturePosition += move;
		textureRenderer.material.mainTextureOffset = texturePosition;
	}

	public bool IsMovingAir() {
		if (!switchOn)
			return false;
		if (timeSum < startTime)
			return false;
		float cycleTime = onTime + offTime;
		float time = timeSum - startTime;
		// Example: startTime 1, onTime 3, offTime 5 gives an 8-second cycle; timeSum 10 is 1
		// second into a cycle (on), timeSum 6 is 5 seconds in (off).
		if (time - ((int)(time / cycleTime)) * cycleTime < onTime)
			return true;
		return false;
	}

}

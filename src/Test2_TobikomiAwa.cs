/*
 * The bubbles made when the player dives into water (Test2_PlayerInWater makes them). SetValues scales them
 * by the dive's size and gives them part of the player's velocity; they drift with it, slowing down,
 * while rising, and remove themselves after life seconds, as Test2_KihouEffect does.
 */
using UnityEngine;

public class Test2_TobikomiAwa : MonoBehaviour {
	public float upSpeed = 1.0f;
	public float life = 1.0f;
	public float playerEffectFliction = 5.0f;
	public float playerEffectPar = 0.3f;

	Vector2 playerEffect;
	float timeSum;

	public void SetValues (Vector2 velocity, float size) {
		playerEffect = velocity * playerEffectPar;
		transform.localScale = transform.localScale * size;
	}

	void Update () {
		transform.position += (Vector3)(new Vector2 (0, upSpeed) + playerEffect) * Time.deltaTime;
		timeSum += Time.deltaTime;

		playerEffect -= playerEffect * playerEffectFliction * Time.deltaTime;

		if (timeSum > life) {
			Destroy (gameObject);
		}
	}
}

/*
 * The splash made where the player enters or leaves the water (Test2_PlayerInWater makes it). SetValues
 * scales it by the given size and gives it part of the player's velocity; it drifts with it, slowing
 * down, and removes itself after life seconds, as Test2_KihouEffect does.
 */
using UnityEngine;

public class Test2_MizusibukiWater : MonoBehaviour {
	public float life = 0.5f;
	public float playerEffectFliction = 3.0f;
	public float playerEffectPar = 0.5f;

	Vector2 playerEffect;
	float timeSum;

	public void SetValues (Vector2 velocity, float size) {
		playerEffect = velocity * playerEffectPar;
		transform.localScale = transform.localScale * size;
	}

	void Update () {
		transform.position += (Vector3)(playerEffect * Time.deltaTime);
		timeSum += Time.deltaTime;

		playerEffect -= playerEffect * playerEffectFliction * Time.deltaTime;

		if (timeSum > life) {
			Destroy (gameObject);
		}
	}
}

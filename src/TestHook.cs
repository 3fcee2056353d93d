/*
 * Hook body that is launched by impulses and stops dead on its first collision, setting hit so
 * other code can see it has landed.
 */
using UnityEngine;

public class TestHook : MonoBehaviour {
	public bool hit;
	private Rigidbody2D rigidbody2d;

	public Vector2 startSpeed = new Vector2 (-1, 0);

	private void OnEnable(){
		rigidbody2d = GetComponent<Rigidbody2D> ();
		// Runs on enable, which happens during instantiation, so this launch impulse comes before
		// any Init call.
		rigidbody2d.AddForce (startSpeed * rigidbody2d.mass, ForceMode2D.Impulse);
	}

	public void Init(Vector2 position, Vector2 velocity){
		transform.position = position;
		// Impulses add up: after OnEnable and Init the velocity is startSpeed plus the given
		// velocity.
		rigidbody2d.AddForce (velocity * rigidbody2d.mass, ForceMode2D.Impulse);
	}

	void OnCollisionEnter2D(Collision2D collision){
		// Only velocity is zeroed; gravity and other forces still act on later frames.
		hit = true;
		rigidbody2d.velocity = Vector2.zero;
	}
}

/*
 * Each star gets a random sideways drift, a fixed upward speed and a random spin direction, then
 * moves and spins per frame until destroyed after deadCount frames.
 */
using UnityEngine;

public class TestStar : MonoBehaviour {

	// Use this for initialization

	public float xscale = 1;
	public float yspeed =2;

	Vector3 speed ;

	int count = 0;
	public int deadCount = 100;

	public float rotSpeed = 0.1f;

	int rotdir = 1;
	void Start () {
		float x = Random.Range (-xscale, xscale);
		float y = this.yspeed;
		this.speed = new Vector3 (x , y, 0);
		this.count = 0;

		// Integer Range(0,2) gives 0 or 1, so rotdir is -1 or 1.
		this.rotdir = Random.Range (0, 2) * 2 - 1;
	}
	
	// Update is called once per frame
	void Update () {
		this.count ++;
		if (count > deadCount) {
			Destroy(this.gameObject);
		}
		this.transform.position += this.speed;
		this.transform.Rotate (0, 0, rotdir * rotSpeed);
	}
}

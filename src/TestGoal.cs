/*
 * While any collider stays in this trigger, a new star is spawned at floorTransform's position on
 * every stay callback and parented to this goal.
 */
using UnityEngine;
using PlayerSpace;

public class TestGoal : MonoBehaviour {


	public GameObject testStarPrefab;

	public Transform floorTransform;
	public float starWidth = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void  OnTriggerStay2D (Collider2D collision) {

		GameObject star = (GameObject)Instantiate (testStarPrefab,this.floorTransform.position , Quaternion.identity);
		star.transform.parent = this.transform;
		
	}
}

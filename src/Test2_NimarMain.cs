using UnityEngine;

public class Test2_NimarMain : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//object,component
	public Animator animator;
	Test2_HitManager hitManager;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	// Use this for initialization
	void Start () {
		if (animator == null) { animator = GetComponent<Animator>(); }
		hitManager = GetComponent<Test2_HitManager>();
	}
	
	// Update is called once per frame
	void Update () {
		animator.SetBool("hitting", hitManager.IsHit);
	}
}

/*
 * Runs a one-time sequence keyed on the player detector. On the first contact it locks the camera
 * to this object's collider, turns the kill area off and enables Test2_FirstVelocity. The next
 * time contact is lost, it shrinks both walk areas' colliders to zero size, turns the kill area
 * back on and restores the camera.
 */
using UnityEngine;

public class TenkuKai_StartAnimation : MonoBehaviour {

	public GameObject killArea;
	public GameObject walkArea;
	public GameObject walkArea2;
	private Test2_ActionGameSystem actionGameSystem;
	private Test2_CameraMain cameraMain;
	private BoxCollider2D camDefault;

	public Test2_HitManager playerDetect;
	private bool setted = false;
	private bool atfirst = true;
	// Use this for initialization
	void Start () {
		actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
		cameraMain = actionGameSystem.camera.GetComponent<Test2_CameraMain>();
	}
	
	// Update is called once per frame
	void Update () {
		if(playerDetect.IsHit && this.atfirst == true){
			setted = true;
			cameraMain.SetCameraArea(GetComponent<BoxCollider2D>());
			killArea.SetActive(false);
			this.atfirst = false;
			GetComponent<Test2_FirstVelocity>().enabled = true;
		}
		if (setted == true && playerDetect.IsHit == false) {
			walkArea.GetComponent<BoxCollider2D>().size = Vector2.zero;
			walkArea2.GetComponent<BoxCollider2D>().size = Vector2.zero;
			killArea.SetActive(true);
			cameraMain.ResetCameraArea();
			setted = false;
		}
	}
}

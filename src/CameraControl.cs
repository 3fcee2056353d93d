/*
 * Keeps the camera over the player each frame, raised by zure on y and kept at its own z: a player
 * at (2,1) with zure 10 gives (2,11).
 */
using UnityEngine;
using PlayerSpace;

public class CameraControl : MonoBehaviour
{
	public GameObject playerObject;		// カメラが連動するプレイヤーオブジェクト
	PlayerSpace.Player player;
	Camera camera;
	public float zure = 10f;
	
	void OnEnable()
	{
		player = playerObject.GetComponent<Player>();
		camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos = player.transform.position;
		pos.y += zure;
		pos.z = camera.transform.position.z;
		camera.transform.position = pos;
	}
}

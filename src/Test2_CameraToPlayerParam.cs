/*
 * After each frame, converts the player's world position to a fraction of the screen and hands it
 * to the slope getter of the player's SmartPhoneAcceleration as its mouseCenter.
 */
using UnityEngine;

public class Test2_CameraToPlayerParam : MonoBehaviour {

    private Test2_CameraMain cameraMain;
    private new Camera camera;
    private SmartPhoneAcceleration spAcceleration;

    // Use this for initialization
    void Start () {
        camera = GetComponent<Camera>();
        cameraMain = GetComponent<Test2_CameraMain>();
        spAcceleration = cameraMain.playerObject.GetComponent<SmartPhoneAcceleration>();
    }

    void LateUpdate()
    {
        Vector3 position = cameraMain.playerObject.transform.position;

        Vector2 scPosi = camera.WorldToScreenPoint(position);
        // Example: a player drawn at pixel (540, 960) on a 1080 by 1920 screen yields (0.5, 0.5).
        Vector2 per = new Vector2(scPosi.x / Screen.width, scPosi.y/Screen.height);
        spAcceleration.slopeGetter.mouseCenter = per;



    }
}

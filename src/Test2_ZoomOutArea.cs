/*
 * Changes the camera size scaling while hitManager reports a hit, then restores it when the hit
 * ends. The setted flag makes each change happen once per entry and exit.
 */
using UnityEngine;

/// <summary>
/// ズームアウトエリア
/// </summary>
public class Test2_ZoomOutArea : MonoBehaviour {
    public Test2_HitManager hitManager;

    Test2_ActionGameSystem actionGameSystem;
    Test2_CameraMain cameraMain;
    Test2_CameraSizeChanger cameraSizeChanger;

    bool setted = false;

    public float zoomScale = 1f; // ズーム倍率
    public float sizeChangeSpeedScale = 1f; // サイズ変更速度倍率

    void Start() {
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        cameraMain = actionGameSystem.camera.GetComponent<Test2_CameraMain>();
        cameraSizeChanger = cameraMain.GetComponent<Test2_CameraSizeChanger>();
    }

    void Update() {
        if(!setted && hitManager.IsHit) {
            setted = true;
            // On entry the zoom factor and speed scale are applied as configured.
            cameraSizeChanger.sizeScaling = zoomScale;
            cameraSizeChanger.SetScalingSpeed(sizeChangeSpeedScale);
        }
        if(setted && !hitManager.IsHit) {
            setted = false;
            cameraSizeChanger.sizeScaling = 1f;
            // On exit the scaling returns to 1 and the speed uses the inverse factor. For example,
            // a sizeChangeSpeedScale of 2 gives an exit speed of 0.5.
            cameraSizeChanger.SetScalingSpeed(1f / sizeChangeSpeedScale);
        }
    }
}

/*
 * Runs a stage-clear sequence in two parts. Once the time attack control allows the clear
 * animation, it moves the camera to cameraArea and shows windTimerArea a single time. After that,
 * the first frame in which hitManager also reports a hit sets the animator's "start" flag once.
 */
using UnityEngine;

/// <summary>
/// ステージクリアモーション
/// </summary>
public class Test2_StageClearMotion : MonoBehaviour {

    Test2_ActionGameSystem actionGameSystem;
    Test2_TimeAttackControl timeAttackControl;

    public Test2_HitManager hitManager;

    public BoxCollider2D cameraArea;
    public GameObject windTimerArea;

    /// <summary>
    /// アニメーター
    /// </summary>
    Animator animator;

    void Start() {
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        timeAttackControl = actionGameSystem.timeAttackControl;

        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// スタート条件を満たしているかどうか
    /// </summary>
    bool started = false;
    bool animationStarted = false;

    void Update() {

        // started and animationStarted are separate, so the camera and wind setup can happen
        // frames before the player touches hitManager.
        if(!started && timeAttackControl.CanStartClearAnimation()) {
			started = true;

            // カメラ位置調整
            if(cameraArea != null) {
                actionGameSystem.camera.GetComponent<Test2_CameraMain>().SetCameraArea(cameraArea);
            }

            if (windTimerArea != null) {
                windTimerArea.SetActive(true);
            }
        }
        if(!animationStarted && timeAttackControl.CanStartClearAnimation()) {
            if(hitManager.IsHit) {
                
				animationStarted = true;

                animator.SetBool("start", true);
            }
        }
	}
}

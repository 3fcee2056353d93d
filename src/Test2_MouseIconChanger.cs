/*
 * Each LateUpdate it reuses Test2_MouseHitIcon.RaycastHookHit to switch the target cursor to
 * targetHitSprite when a surface lies within hook range. It also shows a scaled distance marker
 * when the nearest hit lies just beyond that range. While the hook is being sent, both stay frozen
 * for hookSendCaptureTime seconds before updates resume. A released mouse icon shows neither the
 * hit sprite nor the marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_MouseIconChanger : MonoBehaviour {
    public Sprite targetHitSprite;
    public Image targetImage;

    Image hitDistanceImage;
    Sprite targetDefault;
    Test2_SendHookAction sendHookAction;
    float defaultWidth;

    GameObject player;
    Camera camera;

    public float distanceNotShowScale = 1.15f;

    public float hookSendCaptureTime = 0.3f;
    /// <summary>
    /// Reset to the current time on every frame the hook is not sending, so once sending starts it
    /// holds the moment sending began.
    /// </summary>
    float sendHookStartTime = -1;

    public Test2_MouseIcon mouseIcon;

    void Start()
    {
        Test2_ActionGameSystem actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        player = actionGameSystem.player.gameObject;
        camera = actionGameSystem.camera;

        hitDistanceImage = GetComponent<Image>();
        sendHookAction = player.GetComponent<Test2_SendHookAction>();
        targetDefault = targetImage.sprite;
        defaultWidth = hitDistanceImage.rectTransform.localScale.x;
    }

    void LateUpdate()
    {
        Test2_MouseHitIcon.RaycastResult res = Test2_MouseHitIcon.RaycastHookHit(player, camera);

        // The rays reach twice autoRemoveDistance, so a hit can have a collider without counting
        // as hitting.
        bool hitting = res.collider != null && res.distance <= sendHookAction.autoRemoveDistance;
        bool chainShow = true;

        if (mouseIcon.isReleased) {
            hitting = false;
            chainShow = false;
        }

        if (!sendHookAction.IsHookSending()) {
            sendHookStartTime = Time.time;
        }

        // Example with hookSendCaptureTime 0.3: for the first 0.3 s of a send, sprite and marker
        // keep their last state, then updating resumes.
        if(!sendHookAction.IsHookSending() || Time.time - sendHookStartTime >= hookSendCaptureTime){
            // Normal small icon
            if (hitting) {
                if (targetImage.sprite != targetHitSprite) {
                    targetImage.sprite = targetHitSprite;
                }
            }
            else 
            {
                if (targetImage.sprite != targetDefault) {
                    targetImage.sprite = targetDefault;
                }
            }

            // Suban icon
            float per = res.distance / sendHookAction.autoRemoveDistance;
            float scale = defaultWidth * per;
            if (chainShow && per < distanceNotShowScale && per >= 1.0f) {
                hitDistanceImage.enabled = true;
                hitDistanceImage.rectTransform.localScale = new Vector3(scale, scale, scale);
            }
            else {
                hitDistanceImage.enabled = false;
            }
        }
    }
}

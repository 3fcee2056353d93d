/*
 * Places a cursor icon in screen space. In Free mode it follows the mouse; in Limit it stays on
 * the line from the player to the mouse, no farther from the player than the hook's
 * autoRemoveDistance; in PowefulLimit it always sits at exactly that distance. Setting isReleased
 * switches the mode to Free at the next update. UpdatePosition is called from outside, by
 * Test2_MouseIconUpdater around camera rendering.
 */
using UnityEngine;

public class Test2_MouseIcon : MonoBehaviour {

    public GameObject mouseIconChangerObject;

    // Position
    public Mode mode;
    public enum Mode {
        Free,
        Limit,
        PowefulLimit,
    }
    public bool isReleased = false;

    GameObject playerObject;
    Test2_SendHookAction sendHookAction;
    Test2_MouseIconChanger mouseIconChanger;

    Camera mcamera;

    Test2_PlayerPositionGetter playerPositionGetter;
    void Start()
    {
        Test2_ActionGameSystem actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        mouseIconChanger = mouseIconChangerObject.GetComponent<Test2_MouseIconChanger>();
        playerObject = actionGameSystem.player.gameObject;
        playerPositionGetter = playerObject.GetComponent<Test2_PlayerPositionGetter>();

        mcamera = actionGameSystem.camera;
        sendHookAction = playerObject.GetComponent<Test2_SendHookAction>();
    }

    public void UpdatePosition()
    {
        if (isReleased) {
            mode = Mode.Free; 
        }

        if (mode == Mode.Free) {
            transform.position = Input.mousePosition;
        }
        else {
            // The depth is the camera's distance to the z = 0 plane, the same conversion
            // Test2_MouseHitIcon uses.
            Vector3 mouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -mcamera.transform.position.z);
            Vector3 mouseToPlayerVector = mcamera.ScreenToWorldPoint(mouseScreenPosition) - playerPositionGetter.GetPlayerPosition();

            float autoRemoveChainLength = sendHookAction.autoRemoveDistance;
            // Example with autoRemoveDistance 5: a mouse 3 units away gives 3 in Limit and 5 in
            // PowefulLimit; a mouse 8 units away gives 5 in both.
            float limitChainLength = mode == Mode.PowefulLimit ? autoRemoveChainLength : Mathf.Min(mouseToPlayerVector.magnitude, autoRemoveChainLength);
            Vector3 lengthSetted = mouseToPlayerVector.normalized * limitChainLength;
            // The clamped world point is turned back into screen pixels for the UI transform.
            transform.position = mcamera.WorldToScreenPoint(playerPositionGetter.GetPlayerPosition() + lengthSetted);
        }
    }
}

/*
 * Finds where a hook sent toward the mouse would first hit and keeps an Image on that point.
 * RaycastHookHit, also called by Test2_MouseIconChanger, casts three parallel rays from the
 * player's predicted next-frame position toward the mouse: one from the centre and two offset
 * sideways by the hook's radius. The rays cover the left edge, the centre and the right edge of
 * the hook's circle. LateUpdate moves the icon to the nearest hit in screen space and hides it
 * when nothing is hit or while the hook is in flight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Test2_MouseHitIcon : MonoBehaviour {
    public GameObject playerObject;
    public Camera camera;
    
    Image image;
    Test2_SendHookAction sendHookAction;
    Test2_ActionGameSystem actionGameSystem;

    void Start()
    {
        image = GetComponent<Image>();
        sendHookAction = playerObject.GetComponent<Test2_SendHookAction>();
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
    }

    /// <summary>
    /// Sets one bit per layer name; &amp; 31 keeps the shift within 0 to 31, so a name NameToLayer
    /// cannot find (-1) sets bit 31.
    /// </summary>
    public static int GetHookHitMask(bool addCoaster)
    {
        var layerNames = new List<string>() {
            "Default",
            "Ground",
            "UnderTroughGround",
            "HookPrace",
            "GroundTroughGround",
            "Fish",
            "HookTroughGround",
            "FishOuterSpace",
            "ActorTroughGround",
        };

        // The Coaster layer is added only when the caller asks for it.
        if (addCoaster) {
            layerNames.Add("Coaster");
        }

        int mask = 0;
        foreach (var name in layerNames) {
            mask |= 1 << (LayerMask.NameToLayer(name) & 31);
        }

        return mask;
    }

    /// <summary>
    /// The default value has a null collider, which callers read as no hit.
    /// </summary>
    public struct RaycastResult {
        public Collider2D collider;
        public float distance;
        public Vector2 point;

        public RaycastResult(Collider2D collider, float distance, Vector2 point)
        {
            this.collider = collider;
            this.distance = distance;
            this.point = point;
        }
    }

    public static RaycastResult RaycastHookHit(GameObject player, Camera camera)
    {
        // Larger than any ray distance, so the first hit always replaces it.
        const float INF = 1e9f;
        Rigidbody2D playerRb = player.GetComponent<Rigidbody2D>();
        Test2_SendHookAction sendHookAction = player.GetComponent<Test2_SendHookAction>();
        // Adds one frame of the current velocity to the position, so rays start where the body is
        // about to be; without a Rigidbody2D the current position is used.
        Vector3 playerPosition = player.transform.position + ((playerRb != null) ? (Vector3)playerRb.velocity * Time.deltaTime : Vector3.zero);
        // The depth is set to the camera's distance from the z = 0 plane, so the converted point
        // lands on that plane when the camera sits at negative z looking along +z.
        Vector3 mouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -camera.transform.position.z);
        Vector3 mouseToPlayerVector = camera.ScreenToWorldPoint(mouseScreenPosition) - playerPosition;

        Test2_PlayerMain mainPlayer = player.GetComponent<Test2_PlayerMain>();

        // Raycast
        float minDistance = INF;
        RaycastResult res = new RaycastResult();
        // Rotations of -90, 0 and +90 degrees. Example: direction (1, 0) with radius 0.5 gives ray
        // origins offset by (0, -0.5), (0.5, 0) and (0, 0.5) from the player.
        float[] rotRange = { -Mathf.PI / 2, 0, Mathf.PI / 2 };
        for(int i = 0; i <= 2; i++){
            float radius = sendHookAction.HookPrefab.GetComponent<CircleCollider2D>().radius * sendHookAction.HookPrefab.transform.localScale.x;
            Vector2 normalized = new Vector2(mouseToPlayerVector.x, mouseToPlayerVector.y).normalized;
            float cos = Mathf.Cos(rotRange[i]);
            float sin = Mathf.Sin(rotRange[i]);
            float innerX = normalized.x * cos - normalized.y * sin; 
            float innerY = normalized.x * sin + normalized.y * cos;
            Vector2 rotedVec = new Vector2(innerX, innerY) * radius;
            // Coaster surfaces count as targets only while coasterAction reports no current
            // coaster hit.
            bool addCoaster = !mainPlayer.coasterAction.IsCoasterHitting();
            // Rays reach twice autoRemoveDistance, so hits beyond hook range are still returned;
            // Test2_MouseIconChanger relies on this for its distance marker.
            RaycastHit2D[] hits = Physics2D.RaycastAll(playerPosition + (Vector3)rotedVec, mouseToPlayerVector, sendHookAction.autoRemoveDistance * 2, GetHookHitMask(addCoaster));
            for (int j = 0; j < hits.Length; j++) {
                // Keeps the nearest hit across all three rays; each distance is measured from that
                // ray's own origin.
                if (IsHit(hits[j]) && hits[j].distance < minDistance) {
                    minDistance = hits[j].distance;
                    res = new RaycastResult(hits[j].collider, hits[j].distance, hits[j].point);
                }
            }
        }
        return res;
    }

    public static bool IsHit(RaycastHit2D hit)
    {
        return true;
    }

    void LateUpdate()
    {
        RaycastResult res = RaycastHookHit(playerObject, camera);

        bool hitting = res.collider != null;
        if (hitting) {
            SetImage(true);
            // Reflect
            Vector2 pos = res.point;
            Vector3 position = new Vector3(pos.x, pos.y, 0);
            // The world hit point is converted to screen pixels because the icon is positioned as
            // a screen-space UI element.
            transform.position = camera.WorldToScreenPoint(position);
        }

        if (!hitting) {
            SetImage(false);
        }

        // Checked last, so a hook in flight hides the icon even when a hit was found.
        if (sendHookAction.IsHookSending()) {
            SetImage(false);
        }

    }

    void SetImage(bool enable)
    {
        image.enabled = enable;
    }
}

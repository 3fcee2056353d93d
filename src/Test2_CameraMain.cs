/*
 * Drives an orthographic camera that follows the player inside a rectangular bounds area and zooms
 * with the horizontal tilt input. Start finds the player through the ActionGameSystem object and
 * builds the bounds from a BoxCollider2D. Each LateUpdate first sets the size and z distance, then
 * eases x and y toward the target and clamps them to the bounds. Other components change the size
 * range, zoom speed or bounds through the public fields and setters.
 */
using UnityEngine;

public class Test2_CameraMain : MonoBehaviour {
    private new Camera camera;
    public GameObject playerObject;
    private SmartPhoneAcceleration smartPhoneAcceleration;
    private Test2_PlayerPositionGetter cameraPositionGetter;
    public BoxCollider2D cameraAreaCollider; //これの範囲内で動かす

    /// <summary>
    /// Bounds built in Start; ResetCameraArea returns to it after SetCameraArea has swapped in
    /// another collider.
    /// </summary>
    private Rect defaultCameraArea;
    private Rect cameraArea;
    private float nowSize = 1f;

    public float orthographic_sizeMini = 6;
    public float orthographic_sizeMax = 11;
    public float z_scale = 5;

    public float scalingStartX = 0.3f;
    public float scalingSpeedMax = 0.1f;
    public float moveSpeedScale = 0.95f;

    public bool canCameraExpend = true;
    public bool canMoveX = true;
    public bool canMoveY = true;

    public Vector2 screenCenter = new Vector2(0.5f, 0.5f);
    // Use this for initialization
    void Start () {
        smartPhoneAcceleration = GetComponent<SmartPhoneAcceleration>();
        camera = GetComponent<Camera>();
        nowSize = orthographic_sizeMini;

        Test2_ActionGameSystem game = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        playerObject = game.player.gameObject;

        cameraPositionGetter = playerObject.GetComponent<Test2_PlayerPositionGetter>();

        SetCameraArea(cameraAreaCollider);
        defaultCameraArea = cameraArea;
    }

    public void SetCameraArea(BoxCollider2D collider2D)
    {
        // Uses the collider's world position and local scale only, so rotation is ignored.
        // Example: position (10,0), scale (2,1), offset (1,0) and size (4,2) give a scaled offset
        // (2,0) and size (8,2), so the rect starts at (8,-1) and is 8 by 2.
        Vector2 collider2DPosition = collider2D.gameObject.transform.position;
        float x = collider2D.gameObject.transform.localScale.x;
        float y = collider2D.gameObject.transform.localScale.y;

        Vector2 offset = new Vector2(collider2D.offset.x * x, collider2D.offset.y * y);
        Vector2 size = new Vector2(collider2D.size.x * x, collider2D.size.y * y);

        cameraArea = new Rect(collider2DPosition + offset - size/2, size);
    }

    public void ResetCameraArea()
    {
        cameraArea = defaultCameraArea;
    }

    void LateUpdate()
    {
        // Size goes first because it rewrites z, and GetTargetPosition needs the new z as its
        // screen-to-world depth.
        UpdateSize();
        UpdatePosition();
    }

    void UpdatePosition()
    {
        if(!canMoveX && !canMoveY)
        {
            return;
        }

        Vector3 trg = GetTargetPosition();

        //移行量計算
        Vector3 dif = trg - transform.position;
        if (!canMoveX) dif.x = 0;
        if (!canMoveY) dif.y = 0;

        // Covers moveSpeedScale of the remaining gap each frame, without deltaTime; with 0.95 the
        // camera closes 95% of it per frame.
        transform.position = transform.position + dif * moveSpeedScale;

        //範囲確認
        LimitPositionMove();

    }

    public void SetCameraMove(Vector2 position)
    {
        // The Vector2 converts with z = 0; the next UpdateCameraScale restores z, and clamping
        // waits for the next UpdatePosition.
        transform.position = position;
    }

    //外部から拡縮できるように
    public void SetCameraExpend(float scale)
    {
        nowSize = orthographic_sizeMini * scale;
    }
    

    //機能
    void LimitPositionMove()
    {
        Vector3 now = transform.position;
        now.x = Mathf.Min(cameraArea.xMax, Mathf.Max(cameraArea.xMin, now.x));
        now.y = Mathf.Min(cameraArea.yMax, Mathf.Max(cameraArea.yMin, now.y));
        transform.position = now;
    }

    //カメラの移動先を計算する
    Vector3 GetTargetPosition()
    {
        Vector3 playerCameraPosition = cameraPositionGetter.GetPlayerPosition();
        Vector3 camCameraPosition = camera.transform.position;
        

        //カメラが中心にあったらずれない
        //スマホの中心地点に対応したワールド座標に置き換えて、ズレを修正する
        Vector2 centerScreenPoint = new Vector2(Screen.width * screenCenter.x, Screen.height * screenCenter.y);
        float distZ = playerCameraPosition.z - camCameraPosition.z;
        Vector3 worldcenter = camera.ScreenToWorldPoint(new Vector3(centerScreenPoint.x, centerScreenPoint.y, distZ));
        Vector3 screencenter = camera.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height / 2, distZ));
        // World offset between the chosen screenCenter point and the real screen middle at the
        // player's depth; with the default (0.5, 0.5) it is zero and the target is the player
        // itself.
        Vector3 dif = worldcenter - screencenter;

        Vector3 answer = playerCameraPosition + dif;
        answer.z = camCameraPosition.z;

        return answer;
    }



    void UpdateSize()
    {
        //値の更新
        if (canCameraExpend)
        {
            nowSize = GetNextSize();
        }

        UpdateCameraScale(nowSize);
    }
        


    void UpdateCameraScale(float size)
    {
        //値の反映
        camera.orthographicSize = size;
        Vector3 now = transform.position;
        now.z = -size * z_scale;
        transform.position = now;
    }

    float GetNextSize()
    {
        float rate = 1 - scalingStartX;
        // Dead zone on the tilt x. Example: scalingStartX 0.3 and |x| 0.65 give par 0.5, so with
        // the defaults target = 0.5 * (11 - 6) + 6 = 8.5.
        float par = Mathf.Max(0, (Mathf.Abs(smartPhoneAcceleration.GetAnalogpad().x) - scalingStartX) / rate);
        float target = par * (orthographic_sizeMax - orthographic_sizeMini) + orthographic_sizeMini;
        float dif = target - nowSize;
        float move = 0;

        // Limits the change to scalingSpeedMax per second in either direction, landing exactly on
        // the target once it is closer than that.
        if (dif < 0)
        {
            move = Mathf.Max(-scalingSpeedMax * Time.deltaTime, dif);
        }
        else
        {
            move = Mathf.Min(scalingSpeedMax * Time.deltaTime, dif);
        }
        return nowSize + move;
    }
}

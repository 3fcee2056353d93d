/*
 * Draws the rope between a hook's HookCenter child and the sender with a LineRenderer, using a
 * chain of points simulated by WireControl. SetData binds both ends, builds the chain between
 * them, sizes the renderer to the chain's point count and renders once. Each Update steps the
 * chain with the current end positions, copies its points into the renderer, and stops the shoot
 * sound once the hook has latched. ResetSender moves the sender end to another object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test2_HookWire : MonoBehaviour {
    private GameObject hookObject;
    private GameObject hookCenter;
    private GameObject senderObject;
    private LineRenderer lineRenderer;
    private AudioSource hookShootSound;

    private Test2_HookMain hookMain;

    public float zValue = 0.03f;

    public WireControl wireControl;

    // Use this for initialization
    void Start() {
        if (lineRenderer == null) {
            SetData(null, null);
        }
        hookShootSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        // Only x and y reach the chain; the drawn z is zValue plus this object's z.
        wireControl.Update(GetHookPosition(), GetSenderPosition());
        List<Vector2> positionList = wireControl.GetPosition();
        for (int i = 0; i < positionList.Count; i++) {
            lineRenderer.SetPosition(i, new Vector3(positionList[i].x, positionList[i].y, zValue + transform.position.z));
        }

        if (hookMain != null && hookMain.HasOpponent()) {
            hookShootSound.Stop();
        }
    }
    public void SetData(GameObject hookObject, GameObject senderObject) {
        lineRenderer = GetComponent<LineRenderer>();

        this.hookObject = hookObject;
        hookCenter = this.hookObject.transform.FindChild("HookCenter").gameObject;
        this.senderObject = senderObject;

        hookMain = this.hookObject.GetComponent<Test2_HookMain>();
        wireControl.Init( hookObject.transform.position, senderObject.transform.position);
        // The vertex count must equal num, because Update writes one vertex per chain point.
        lineRenderer.SetVertexCount(wireControl.num);
        Update();
    }

    Vector3 GetHookPosition() {
        Vector3 pos = transform.position;
        pos = hookCenter.transform.position;
        pos.z = zValue;
        return pos;
    }

    Vector3 GetSenderPosition() {
        Vector3 pos = new Vector3(1f, 1f, 1f);
        pos = senderObject.transform.position;
        pos.z = zValue;
        return pos;
    }

    public void ResetSender(GameObject senderHand) {
        senderObject = senderHand;
    }

    [System.Serializable]
    public class WireControl {
        List<Vector2> now;
        List<Vector2> prev;
        List<Vector2> vel;

        public int num = 20;
        public int loop = 10;
        public float defaultL = 10;
        public float effect = 0.2f;
        public float speedDown = 0.995f;
        /// <summary>
        /// st,enの位置にロープを作る。
        /// </summary>
        public void Init(Vector2 st, Vector2 en) {

            now = new List<Vector2>();
            prev = new List<Vector2>();
            vel = new List<Vector2>();

            // Points start at st and advance in steps of (en-st)/num, so with num 20 the last
            // point sits 19/20 of the way along; Update pins it onto en.
            for (int i = 0; i < num; i++) {
                //ロープを等間隔に配置　線形補間
                Vector2 p = st + (en - st) * (float) i / (float) num;

                now.Add(p);
                prev.Add(p);
                vel.Add(new Vector2(0, 0));
            }
        }
        public void Update(Vector2 st, Vector2 en) {
            
            // Each step first moves every point by its stored velocity, then relaxes the segments
            // loop times with both ends pinned.
            int n = now.Count;
            for (int i = 0; i < n; i++) {
                //ロープ維持重りなしもう一つ前の状態から今にすすめる
                now[i] = now[i] + vel[i];
            }
            float k = defaultL;

            for (int t = 0; t < loop; t++) {
                //固定部分戻し
                prev[0] = now[0] = st;
                prev[n - 1] = now[n - 1] = en;

                for (int j = 0; j < n - 1; j++) {
                    //伸びているなら補正
                    Vector2 vec = now[j + 1] - now[j];
                    float vecMag = vec.magnitude;
                    // Each segment is pushed toward length defaultL from both ends. With defaultL
                    // 10, a length of 4 and effect 0.2, the force is 1.2 and each end moves 1.2
                    // outward, giving 6.4; longer segments get a negative force and are pulled
                    // together.
                    float force = (k - vecMag) * effect;
                    now[j] = now[j] - vec / vecMag * force;
                    now[j + 1] = now[j + 1] + vec / vecMag * force;
                }
            }
            //固定部分戻し & 慣性
            prev[0] = now[0] = st;
            prev[n - 1] = now[n - 1] = en;
            for (int i = 0; i < n; i++) {
                // Velocity is this step's displacement damped by speedDown, so 0.995 keeps 99.5%
                // of it for the next step.
                vel[i] = (now[i] - prev[i]) * speedDown;
                prev[i] = now[i];
            }
        }
        public List<Vector2> GetPosition() {
            return now;
        }
    }
}

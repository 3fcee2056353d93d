/*
 * Fired hook that flies until its collider reports a hit, then latches onto the struck object and
 * pulls. SetValues, called by whoever spawns the hook, aims the body and binds the child wire and
 * the component references that Update reads, so it has to run before the first Update. A hit on
 * an object with a canceller only plays a sound. Any other hit latches the hook, snaps it to the
 * hit point and starts the grab and the UI effect. While latched, the hook follows the grabbed
 * object through the shared GrabGameObject, and a spring force pulls the sender and the opponent
 * together until the opponent is gone or RemoveHook destroys it.
 */
using Library.Mouse;
using UnityEngine;

public class Test2_HookMain : MonoBehaviour {
    public Transform hookCenter;
    public bool isHookSecond;

    public AudioClip hookHitSound;
    public AudioClip hookHitSound_min;
    public AudioClip hookCancelSound;

    private Test2_HookWire hookWire;
    private Test2_HitCollider hookCollider;
    private Rigidbody2D rigidbody2D;
    private DistanceJoint2D distanceJoint2D;
    private Collider2D myCollider;

    /// <summary>
    /// Spring stiffness used in AddSpringForce; it is only clamped into spring_k_min..spring_k_max
    /// when SpringPowerChange runs, so the starting value is not clamped.
    /// </summary>
    public float spring_k = 0.005f;
    public float springDefaultLength = 1.0f;
    public float powerMaxLength = 10f;
    /// <summary>
    /// Number of seconds after Start during which the sender's pull has its vertical component
    /// halved; it is compared against time.
    /// </summary>
    public float ignoreXPowerTime = 0.3f;

    public float spring_k_max = 2000.0f;
    public float spring_k_min = 500.0f;

    public float length_max = 6.0f;
    public float length_min = 0.20f;

    /// <summary>
    /// For a second hook, this is overwritten on hit with the distance from the hit point to the
    /// sender.
    /// </summary>
    public float stringLen = 5.0f;
    private GameObject senderObject;
    private GameObject opponentObject;

    private AudioSource audioSource;
    private Test2_GrabGround.GrabGameObject grabGameObject;
    /// <summary>
    /// True from the moment a non-cancelling hit latches until RemoveHook.
    /// </summary>
    public bool HasOpponent() {
        return hitted;
    }

    // Use this for initialization
    void Start() {
        audioSource = GetComponent<AudioSource>();
        grabGameObject = new Test2_GrabGround.GrabGameObject();
        time = 0;
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;
        // Hit handling runs only until hitted latches on a real hit, and removed blocks a hook
        // already being destroyed. A cancelling hit leaves hitted false, so this branch is entered
        // again every frame while IsHit stays true, but sounded keeps the cancel sound to one
        // play.
        if (!hitted && hookCollider.IsHit) {
            if (!removed) {
                if (IsHitCanceling()) {
                    if (!sounded) {
                        audioSource.PlayOneShot(hookCancelSound);
                    }
                } else {
                    hitted = true;


                    bool isMin = false;
                    // When the struck object carries Test2_GroundSound, its own clip plays here
                    // and the quieter min clip goes to the effect; otherwise the full hookHitSound
                    // is used. After a cancel sound, sounded is already true, so this step is
                    // skipped.
                    if (!sounded) {
                        Test2_GroundSound groundSound = hookCollider.HitCollision.gameObject.GetComponent<Test2_GroundSound>();
                        if (groundSound != null) {
                            audioSource.PlayOneShot(groundSound.GetHookSound());
                            isMin = true;
                        }
                    }



                    DoHitAction(hookCollider.HitCollision, isMin ? hookHitSound_min : hookHitSound);
                }
                sounded = true;
            }
        }
        if (hitted) {
            MoveHookPosition();
            AddSpringForce();
        }
    }

    public void ResetSender(GameObject senderHand) {
        hookWire.ResetSender(senderHand);
    }

    public void RemoveHook() {
        hitted = false;
        removed = true;
        Destroy(this.gameObject);
    }
    public void SetValues(GameObject sender, GameObject senderHand, Vector2 position, Vector2 velocity) {
        rigidbody2D = GetComponent<Rigidbody2D>();
        rigidbody2D.velocity = velocity;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        // Turns the hook so its local up axis follows the velocity. For (1,0), atan2(0,1)=0 gives
        // a -90 degree turn; for (0,1), atan2(-1,0) is -90 degrees, which gives no turn.
        transform.Rotate(new Vector3(0, 0, -90.0f - (Mathf.Atan2(-velocity.y, velocity.x) / Mathf.PI) * 180.0f));




        hookWire = transform.FindChild("HookWire").GetComponent<Test2_HookWire>();
        hookWire.SetData(this.gameObject, senderHand);
        // Update reads hookCollider and rigidbody2D, and both are only assigned in this method.
        hookCollider = GetComponent<Test2_HitCollider>();
        myCollider = GetComponent<Collider2D>();
        distanceJoint2D = GetComponent<DistanceJoint2D>();

        senderObject = sender;
    }


    public bool IsHitCanceling() {
        if (!hookCollider.IsHit) return false;
        Collider2D collider = hookCollider.HitCollision.collider;
        return collider.GetComponent<Test2_HookCanceller>() != null;
    }
    private void DoHitAction(Collision2D collision, AudioClip hitClip) {

        Vector2 pos = GetHitPosition(collision);

        Vector3 effectPos = new Vector3(pos.x, pos.y, transform.position.z);

        // Snaps the hook onto the hit point and stops it before the grab starts tracking the
        // opponent.
        transform.position = effectPos;
        opponentObject = collision.collider.gameObject;
        rigidbody2D.velocity = new Vector2(0, 0);

        grabGameObject.StartGrab(this.gameObject, opponentObject);

        float rnd = Random.RandomRange(0f, 360f);






        // The hit effect and its clip are played through the scene object named ActionGameUI,
        // which is looked up by name at hit time.
        GameObject actionGameUI = GameObject.Find("ActionGameUI");
        Test2_ActionGameUI actionGameUICode = actionGameUI.GetComponent<Test2_ActionGameUI>();
        actionGameUICode.hookEffect.StartEffect(effectPos, hitClip);


        // A second hook swings the sender instead of pulling it: the sender's HingeJoint2D is
        // attached to this body, and stringLen records the current distance from the hit point to
        // the sender.
        if (isHookSecond) {
            stringLen = (effectPos - senderObject.transform.position).magnitude;
            HingeJoint2D hingeJoint = senderObject.GetComponent<HingeJoint2D>();
            hingeJoint.enabled = true;
            hingeJoint.connectedBody = GetComponent<Rigidbody2D>();
        }
        // With the joint and the circle collider turned off, the latched hook is positioned only
        // by MoveHookPosition.
        distanceJoint2D.enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;
    }

    private void MoveHookPosition() {
        // Shifts the hook by the offset that GrabGameObject reports for its position, so it moves
        // with the grabbed object, then zeroes its velocity so physics does not carry it further.
        transform.transform.position = transform.position + grabGameObject.GetDiff(transform.position);
        grabGameObject.AfterUpdate();
        rigidbody2D.velocity = Vector2.zero;
    }

    private Vector2 GetHitPosition(Collision2D collision) {
        Test2_HookLocater hookLocater = collision.gameObject.GetComponent<Test2_HookLocater>();
        if (hookLocater != null) {
            Vector2 pos = hookLocater.GetPosition();
            // With a Test2_HookLocater, the hook is placed so its center lands on the locator
            // point. dir is the direction the hook faces (z=0 gives rad=-pi/2 and dir=(0,1)), and
            // the body is set back along -dir by the distance from the body to the center.
            float rad = (transform.rotation.eulerAngles.z - 90) / 180.0f * Mathf.PI;
            Vector2 dir = new Vector2(-Mathf.Cos(rad), -Mathf.Sin(rad));
            Vector2 vec = -dir * (rigidbody2D.transform.position - hookCenter.position).magnitude;
            return pos + vec;
        } else {
            return GetContactPoint(collision, myCollider).point;
        }
    }

    /// <summary>
    /// Picks the contact made by this hook's own collider; if none matches, it returns a default
    /// ContactPoint2D, whose point is the zero vector.
    /// </summary>
    private ContactPoint2D GetContactPoint(Collision2D collision, Collider2D myCollider) {
        foreach (ContactPoint2D p in collision.contacts) {
            if (p.otherCollider == myCollider) return p;
        }
        return new ContactPoint2D();
    }

    void AddStringForce() {
    }

    void AddSpringForce() {
        if (isHookSecond) {
            AddStringForce();
            return;
        }

        // A destroyed opponent compares equal to null in Unity, so the hook removes itself once
        // its target is gone.
        if (opponentObject == null) {
            RemoveHook();
            return;
        }

        // vec points from the hook to the sender. The sender is pushed along -dir, toward the
        // hook, and the opponent along +dir, toward the sender, each with magnitude spring_k *
        // springLength * deltaTime.
        Vector3 vec = senderObject.transform.position - transform.position;
        Vector3 dir = new Vector3(vec.x, vec.y, 0);
        dir /= dir.magnitude;

        Rigidbody2D senderRigidbody = senderObject.GetComponent<Rigidbody2D>();
        Rigidbody2D opponentRigidbody = opponentObject.GetComponent<Rigidbody2D>();

        Test2_HookPowerCanceller senderCanceller = senderObject.GetComponent<Test2_HookPowerCanceller>();
        Test2_HookPowerCanceller opponentCanceller = opponentObject.GetComponent<Test2_HookPowerCanceller>();

        // A Test2_HookPowerCanceller on an object, or a missing Rigidbody2D, exempts that side
        // from the pull.
        if (senderRigidbody != null && senderCanceller == null) {
            Vector2 force = -1.0f * dir * spring_k * springLength(vec.magnitude) * Time.deltaTime;
            if (ignoreXPowerTime > time) {
                force.y /= 2.0f;
            }
            senderRigidbody.AddForce(force);
        }
        if (opponentRigidbody != null && opponentCanceller == null) {
            opponentRigidbody.AddForce(dir * spring_k * springLength(vec.magnitude) * Time.deltaTime);
        }
    }

    /// <summary>
    /// Dead zone: distances below springDefaultLength give zero, and longer ones give the excess;
    /// with the default of 1, a distance of 4 yields 3.
    /// </summary>
    float springLength(float length) {
        if (Mathf.Abs(length) < springDefaultLength) return 0;
        return length - springDefaultLength;
    }

    public void SetNextMove(Vector2 dist) {
        grabGameObject.SetMove(dist);
    }


    /// <summary>
    /// Adds the deltas, then clamps. With the default bounds, spring_k 1500 plus 800 becomes 2000,
    /// and springDefaultLength 1.0 minus 1.0 becomes 0.2.
    /// </summary>
    public void SpringPowerChange(float kvalue, float lenvalue) {
        spring_k = Mathf.Max(spring_k_min, Mathf.Min(spring_k_max, spring_k + kvalue));
        springDefaultLength = Mathf.Max(length_min, Mathf.Min(length_max, springDefaultLength + lenvalue));
    }

    /// <summary>
    /// Latched once a non-cancelling hit is handled; it enables MoveHookPosition and AddSpringForce
    /// in Update.
    /// </summary>
    bool hitted = false;
    /// <summary>
    /// Limits the cancel sound and the ground sound to the first hit that is handled.
    /// </summary>
    bool sounded = false;
    private bool removed;
    /// <summary>
    /// Seconds since Start, compared with ignoreXPowerTime.
    /// </summary>
    private float time;
}

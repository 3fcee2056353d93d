/*
 * Throws and manages up to two grappling hooks for the player, one per HookSender (left and
 * right). SendHookLeft and SendHookRight spawn a hook from the prefab, aim it and set up its
 * distance joint. Every physics step each sender applies scroll-wheel reel changes, removes a hook
 * that stays unattached past its travel time, and cuts an attached one beyond cutDistance; then
 * the hooks are re-bound to the wall hand or the normal hand. The public queries report whether
 * hooks exist or are attached, whether a new one may be thrown, and the left hook's angle.
 */
using UnityEngine;

public class Test2_SendHookAction : MonoBehaviour {
    public GameObject HookPrefab;
    public GameObject[] senderColliderObject;

    public GameObject handPlace;
    public GameObject handPlaveKabe;
    private Test2_KabeSuberiControl kabeSuberiControl;

    private HookSender hookSenderLeft;
    private HookSender hookSenderRight;

    public float hookSpeed = 28;

    public float autoRemoveDistance = 10.5f;
    public float cutDistance = 15;  

    public bool canSendHook = true; //フックが投げることができるか
    public bool dualHookMode = true;    //trueならデュアルフックモードになる

    public float springChangeRate = 1; //変更速度　（マウスホイール）
    public float lengthChangeRate = 1;    //変更速度　（マウスホイール）


    private class HookSender {
        private bool isSending;
        private float startTime;


        public GameObject hookInstance;
        private Test2_HookMain hookMainScript;

        private GameObject gameObject;
        private Test2_SendHookAction moto;

        private Vector3 startVelocity;


        private Vector3 startPosition;

        /// <summary>
        /// Copied once in the constructor, so later changes to the component's cutDistance or
        /// autoRemoveDistance do not reach this sender; IsRemovable still reads the live
        /// autoRemoveDistance.
        /// </summary>
        private float cutDistance;
        private float autoRemoveDistance;

        /// <summary>
        /// Counts physics steps at which the hook is finished; each throw resets it.
        /// </summary>
        private int endCount = 0;

        public HookSender(GameObject gameObject)
        {
            this.gameObject = gameObject;
            moto = gameObject.GetComponent<Test2_SendHookAction>();

            startPosition = gameObject.transform.position;
            cutDistance = moto.cutDistance;
            autoRemoveDistance = moto.autoRemoveDistance;
        } 

        public void FixedUpdate()
        {
            if (isSending)
            {
                if (IsEnd())
                {
                    // Removal happens on the third step at which IsEnd holds after a throw, giving
                    // the hook two extra steps to catch something.
                    if(endCount >= 2)
                    {
                        RemoveHook();
                    }
                    endCount++;

                }

                //リールの長さ設定
                float wheel = Input.GetAxis("Mouse ScrollWheel");
                
                hookMainScript.SpringPowerChange(moto.springChangeRate * wheel, moto.lengthChangeRate * wheel);

                //カット
                if (HasWireOpponent() && GetDistance() >= cutDistance)
                {
                    RemoveHook();
                }

            }
        }
       
        public float GetDistance()
        {
            return ((Vector2)(hookInstance.transform.position - gameObject.transform.position)).magnitude;
        }

        public bool HasWireOpponent()
        {
            return hookInstance != null && hookMainScript.HasOpponent();
        }

        public bool CanRemoveHook()
        {
            return hookInstance != null;
        }

        //始点と終点の座標からフックを飛ばす
        public void SendHook(Vector2 startWorldPosition, Vector2 endWorldPosition)
        {
            Vector2 velocity = endWorldPosition - startWorldPosition;
            // Unit direction times hook speed plus the player's current speed: hookSpeed 28 and a
            // player moving at 4 give 32 units per second.
            startVelocity = velocity/velocity.magnitude * (moto.hookSpeed + gameObject.GetComponent<Rigidbody2D>().velocity.magnitude);
            hookInstance = Instantiate(moto.HookPrefab) as GameObject;
            // Parented to the player's parent, not the player, so it does not inherit the player's
            // movement.
            hookInstance.transform.parent = gameObject.transform.parent;
            Collider2D hookCollider = hookInstance.GetComponent<Collider2D>();

            //PlayerとHookが衝突してしまわないように調整する
            //(senderColliderObject : Playerなど)
            foreach (GameObject item in moto.senderColliderObject)
            {
                Collider2D[] colliders = item.GetComponents<Collider2D>();
                foreach (Collider2D collider in colliders)
                {
                    // Every Collider2D on each listed object ignores the hook, so the hook does
                    // not collide with its thrower.
                    Physics2D.IgnoreCollision(hookCollider, collider);
                }
            }
            hookMainScript = hookInstance.GetComponent<Test2_HookMain>();
            hookMainScript.SetValues(gameObject, moto.handPlace, startWorldPosition, startVelocity);

            startTime = Time.time;
            isSending = true;
            endCount = 0;

            //HookJointの設定
            DistanceJoint2D hookJoint = hookInstance.GetComponent<DistanceJoint2D>();
            // The prefab needs Collider2D, Test2_HookMain, DistanceJoint2D and CircleCollider2D
            // components. The joint length starts at autoRemoveDistance and is anchored at the
            // throw point.
            hookJoint.distance = autoRemoveDistance;
            hookJoint.connectedAnchor = startWorldPosition;

            hookJoint.anchor = hookInstance.GetComponent<CircleCollider2D>().offset;

        }

        //フックを削除する
        public void RemoveHook()
        {
            // No hook has been thrown yet.
            if (hookMainScript == null)
            {
                return;
            }

            hookMainScript.RemoveHook();
            Destroy(hookInstance);
            // Destroy takes effect at the end of the frame; after that hookInstance compares equal
            // to null, which allows a new throw.
            isSending = false;
        }

        bool IsRemovable()
        {
            // Time the hook needs to fly autoRemoveDistance: 10.5 at 28 units per second is 0.375
            // seconds.
            return Time.time - startTime >= moto.autoRemoveDistance / startVelocity.magnitude;
        }

        bool IsEnd()
        {
            return IsRemovable() && !HasWireOpponent() && isSending;
        }

        public void ResetSender(GameObject senderHand)
        {
            if (hookMainScript == null)
            {
                return;
            }

            hookMainScript.ResetSender(senderHand);
        }
    }


    // Use this for initialization
    void Start () {
        hookSenderLeft = new HookSender(gameObject);
        hookSenderRight = new HookSender(gameObject);
        kabeSuberiControl = GetComponent<Test2_KabeSuberiControl>();
    }
	
    void FixedUpdate()
    {
        hookSenderLeft.FixedUpdate();
        hookSenderRight.FixedUpdate();

        // Re-binding every step makes the hooks follow a switch between the wall hand and the
        // normal hand.
        if (kabeSuberiControl.IsKabeConnecting)
        {
            hookSenderLeft.ResetSender(handPlaveKabe);
            hookSenderRight.ResetSender(handPlaveKabe);
        }
        else
        {
            hookSenderLeft.ResetSender(handPlace);
            hookSenderRight.ResetSender(handPlace);
        }
    }

    //フックを操作できるオブジェクトかどうか
    public bool IsHookSending()
    {
        return CanRemoveHookLeft() || CanRemoveHookRight();
    }

    public bool IsHookHitting()
    {
        return HasWireOpponentLeft() || HasWireOpponentRight();
    }

    //左のフックができるかどうか
    public bool CanSendHookLeft()
    {
        return hookSenderLeft.hookInstance == null && canSendHook;
    }

    public bool CanSendHookRight()
    {
        // The right hook exists only in dual mode.
        if (!dualHookMode)
        {
            return false;
        }
        return hookSenderRight.hookInstance == null && canSendHook;
    }

    public bool CanRemoveHookLeft()
    {
        return hookSenderLeft.CanRemoveHook();
    }

    public bool CanRemoveHookRight()
    {
        return hookSenderRight.CanRemoveHook();
    }

    public bool HasWireOpponentLeft()
    {
        return hookSenderLeft.HasWireOpponent();
    }
    public bool HasWireOpponentRight()
    {
        return hookSenderRight.HasWireOpponent();
    }

    public void RemoveHookAll()
    {
        if (CanRemoveHookLeft())
        {
            RemoveHookLeft();
        }
        if (CanRemoveHookRight())
        {
            RemoveHookRight();
        }
    }

    public void RemoveHookLeft()
    {
        hookSenderLeft.RemoveHook();
    }

    public void RemoveHookRight()
    {
        hookSenderRight.RemoveHook();
    }

    //始点と終点の座標からフックを飛ばす
    public void SendHookLeft(Vector2 startWorldPosition, Vector2 endWorldPosition)
    {
        hookSenderLeft.SendHook(startWorldPosition, endWorldPosition);
    }

    public void SendHookRight(Vector2 startWorldPosition, Vector2 endWorldPosition)
    {
        hookSenderRight.SendHook(startWorldPosition, endWorldPosition);
    }

    public GameObject GetLeftHook()
    {
        return hookSenderLeft.hookInstance;
    }

    public GameObject GetRightHook()
    {
        return hookSenderRight.hookInstance;
    }

    public float GetHookAngle_180()
    {
        Vector2 vec = new Vector2(1, 1);
        if (hookSenderLeft.CanRemoveHook())
        {
            vec = hookSenderLeft.hookInstance.transform.position - transform.position;
            // Mirrored when facing left, so the angle is in the player's facing frame.
            if (transform.localScale.x < 0) vec.x = vec.x * -1;
        }

        // Degrees; the default (1, 1) with no hook gives 45. Values below -170 get 360 added, so
        // the range is (-170, 190]: a vector (-1, -0.1) gives about -174.3, returned as 185.7.
        float ang = Mathf.Atan2(vec.y,vec.x) / Mathf.PI * 180;
        if (ang < -170) ang += 360;
        return ang;
    }
}

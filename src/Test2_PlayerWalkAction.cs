/*
 * Applies force-based walking to the player's Rigidbody2D along the floor slope, scaling push and
 * drag by the floor's physics-material friction. Walk reads friction from the floor under the foot
 * collider and the angle from Test2_SlopeGetter, then either pushes along the slope or brakes when
 * the input is near zero. CanWalk keeps a grounded flag between calls using two foot sensors. The
 * nested serializable classes hold tuning values and force formulas relative to a default friction
 * of 0.4.
 */
using UnityEngine;
using System;

public class Test2_PlayerWalkAction : MonoBehaviour {

    //スクリプト
    public WalkController walkController;
    public WalkController2 walk2Controller;
    public StopController stopController;
    public Test2_HitManager footCollider;
    public Test2_HitManager footTrigger;
    public Test2_SlopeGetter slopeGetter;

    //パブリック変数
    public float airMoveTime = 0.3f;

    //プライベート変数
    private float flictionMemo = 0.4f;
    private float airMoveStart;

    private Rigidbody2D rigidbody2D;

    private WalkMode walkMode;

    private Test2_PlayerMain playerMain;
    private Test2_SendHookAction sendHookAction;
    public bool isWater = false;
    private bool hittingGround = false;
    private float slopeMemo = 0;

    public enum WalkMode
    {
        NONE,
        WALK,
        STOPPING,
        DUSH
    }

    [Serializable]
    public class WalkController
    {
        public float walkSpeedMax = 9f;
        public float walkPowerMaxX = 0.8f;
        public float defaultPowerPar = 0.2f;
        public float thresholdMin = -0.4f;
        public float thresholdMax = 0.4f;

        public float GetWalkPowerMaxX(float fliction)
        {
            return walkPowerMaxX;
        }

        public float GetFlictionPar(Vector2 velocity,Vector2 targetVelocity,float fliction)
        {
            // Example: defaultPowerPar 0.2 and friction 0.2 give min 0.6; a dot of 0 maps to (0 +
            // 0.4) / 0.8 = 0.5, so the result is 0.6 + 0.4 * 0.5 = 0.8.
            float min = defaultPowerPar + (1 - defaultPowerPar) * Mathf.Min(1, fliction / 0.4f);

            Vector2 target2 = new Vector2(targetVelocity.x, 0);
            float dot = Vector2.Dot(velocity, target2.normalized);
            float add = (1 - min) * Mathf.Min(1, Mathf.Max(0, (dot - thresholdMin) / (thresholdMax - thresholdMin)));
            return min + add;
        }
    }

    [Serializable]
    public class WalkController2
    {
        const float defaultFliction = 0.4f;

        public float nofliPower = 700f;
        public float nofliFliction = 20f;
        public float cushionFliction = 40f;
        public float walkPower = 700f;
        public float slopePower = 20f;
        public float stopFliction = 100f;
        public float stopPowerMax = 100f;
        public float inputCurvePow = 1.3f;

        public float startControlScale = 1.5f;

        public float GetMovePower(float fliction,float slopeAngle)
        {
            // Only uphill (positive) angles add support. Example: friction 0.4 on flat ground
            // gives 700 + 700 * 1 = 1400.
            float slopePower = this.slopePower * Mathf.Max(0, Mathf.Sin(slopeAngle)); //登りをサポートする力
            float flictionMin = fliction / defaultFliction;

            return nofliPower + (walkPower + slopePower) * (flictionMin);

        }

        public float GetMoveFliction(float fliction,float slopeAngle)
        {
            // Downhill angles shrink the drag: flat ground keeps factor 1, -30 degrees gives 0.5,
            // and uphill stays at 1.
            float slopePar = 1 + Mathf.Sin(Mathf.Min(0, slopeAngle));

            return nofliFliction + cushionFliction * (fliction / defaultFliction) * slopePar;
        }

        public Vector2 GetStopFlictionPower(Vector2 velocity,float fliction)
        {
            // Opposes the velocity and is capped at stopPowerMax. Example: velocity (2, 0) at
            // friction 0.4 gives (-200, 0), capped to (-100, 0); zero velocity gives zero force.
            Vector2 targetFliction = (-velocity) * stopFliction * (fliction / defaultFliction); //止まる力
            targetFliction = targetFliction.normalized * Mathf.Min(stopPowerMax, targetFliction.magnitude);
            return targetFliction;
        }
    }

    [Serializable]
    public class StopController
    {
        public float walkSpeedMax = 5f;
        public float stoppingTime = 0.6f;

    }

    // Use this for initialization
    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();

        playerMain = GetComponent<Test2_PlayerMain>();

        sendHookAction = GetComponent<Test2_SendHookAction>();
    }
	
    /*	----------------------------------------------
     * 	メイン関数
     * 
     */

	// Update is called once per frame
	void Update () {          
    }

    /*
     *      その他の関数
     * 
     */


    //地面を歩いているかどうか
    public bool CanWalk()
    {
        // Hysteresis: grounded turns on when the foot collider touches and turns off only when the
        // foot trigger loses contact. Water still updates the flag but forces false.
        if (footCollider.IsHit)
        {
            hittingGround = true;
        }
        if (!footTrigger.IsHit) {
            hittingGround = false;
        }
        if (isWater)
        {
            return false;
        }
        return hittingGround;
    }

    //面に沿って歩く
    public void Walk(float speedScale)
    {
        float fliction = GetFloorFliction();
     

        float slopeAngle = GetFloorAngle(true);

        bool isStop = Mathf.Abs(speedScale) <= 0.07f;

        // Keeps the sign and bends the magnitude; the dead zone above was tested on the raw input.
        // With the default exponent 1.3, 0.5 becomes about 0.41.
        float powX = Mathf.Pow(Mathf.Abs(speedScale), walk2Controller.inputCurvePow) * Mathf.Sign(speedScale);
        speedScale = powX;


        
        if (!isStop)
        {
            
            //目標速度の格納
            Vector2 targetVelocity = GetTargetVelocity(speedScale, slopeAngle).normalized;
            // Mirrors the angle when heading left, so a positive angle means uphill in the
            // direction of travel.
            if (targetVelocity.x < 0)
            {
                slopeAngle = slopeAngle * -1;
            }

            // Steeper slopes get less push: 30 degrees halves it.
            float slopeWalkPar = 1  - Mathf.Abs(Mathf.Sin(slopeAngle));
            Vector2 walkPower = targetVelocity * walk2Controller.GetMovePower(fliction, slopeAngle) * slopeWalkPar * Mathf.Abs(speedScale);
            // How aligned the current velocity is with the push; the drag scales with it, so
            // motion across the push direction is braked less.
            float speedPar = Mathf.Abs(Vector2.Dot(rigidbody2D.velocity.normalized, walkPower.normalized));

            Vector2 friction = -rigidbody2D.velocity * speedPar * walk2Controller.GetMoveFliction(fliction,slopeAngle);

            // Per-frame force scaled by deltaTime and mass; the stop branch below is scaled by
            // deltaTime only.
            Vector2 moveTotal = (walkPower + friction) * Time.deltaTime * rigidbody2D.mass;

            rigidbody2D.AddForce(moveTotal, ForceMode2D.Force);
           

        }

        //すべり停止
        if (isStop)
        {
            rigidbody2D.AddForce(walk2Controller.GetStopFlictionPower(rigidbody2D.velocity,fliction) * Time.deltaTime, ForceMode2D.Force);          
        }

    }

    public float GetFloorAngle(bool update = false)
    {
        if (update)
        {
            // NaN angles from the slope getter are stored but reported as 0.
            slopeMemo = slopeGetter.GetSlopeData().angle;
        }
        if (float.IsNaN(slopeMemo))
        {
            return 0;
        }
        return slopeMemo;
    }

    //床に沿った　目標とする速度ベクトルをx,yで返す
    public Vector2 GetTargetVelocity(float speedScale,float slopeAngle)
    {
        // Example: speedScale 1, walkSpeedMax 9 and angle 0 give (9, 0); Walk uses only the
        // direction of this vector.
        float speedMagnitude = speedScale * walkController.walkSpeedMax;

        if (float.IsNaN(slopeAngle))
        {
            slopeAngle = 0;
        }

        //x
        float x = Mathf.Cos(slopeAngle) * speedMagnitude;
        float y = Mathf.Sin(slopeAngle) * speedMagnitude;

        return new Vector2(x, y);
    }



    float AbsMin(float value, float limit)
    {
        if (value < 0)
        {
            return Mathf.Max(value, -limit);
        }
        else {
            return Mathf.Min(value, limit);
        }
    }

    bool IsHipparare()
    {
        // Counts as being pulled when rising at 5 units per second or more, or while either hook
        // is attached.
        float hippareMin = 5;
        bool spped = rigidbody2D.velocity.y >= hippareMin;
        bool send = sendHookAction.IsHookHitting();
        return spped || send;
    }

    float AngleDist(float a,float b)
    {
        // Wraps both signed differences into [-pi, pi) and returns the smaller of the two.
        float ans = 100000;
        for (int i = 0; i < 2; i++)
        {
            float dif;
            if (i == 0)
            {
                dif = a - b;
            }
            else
            {
                dif = b - a;
            }

            for (; dif >= Mathf.PI; )
            {
                dif -= 2 * Mathf.PI;
            }
            for (; dif < -Mathf.PI; )
            {
                dif += 2 * Mathf.PI;
            }


            ans = Mathf.Min(ans, dif);
        }
        return ans;
    }

    public float GetFloorFliction()
    {
        Collider2D col = GetFloorCollider();
        PhysicsMaterial2D material = null;
        if (col != null)
        {
            material = col.sharedMaterial;
            // A floor without a physics material counts as friction 0.4.
            flictionMemo = material != null ? material.friction : 0.4f;
            return flictionMemo;
        }
        
        return flictionMemo;
    }

    public Collider2D GetFloorCollider()
    {
        if (!footCollider.IsHit)   //フレーム処理によるエラーを防ぐ
        {
            return null;
        }
        return footCollider.HitCollider;
    }

}

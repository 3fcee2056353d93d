/*
 * Moves the object around a center point each physics step and turns it by the same angle. Start
 * records the spawn position, the spawn right vector and the center. FixedUpdate advances the
 * accumulated angle and moves the Rigidbody2D by the change in its point on the circle, not to an
 * absolute point. It then sets the z rotation directly or, with nestRotation, as a relative turn,
 * and with notChildRotation gives the children the opposite turn.
 */
using System;
using UnityEngine;

/// <summary>
/// Unity adds a Rigidbody2D together with this component, so the lookup in Start finds one.
/// </summary>
[RequireComponent (typeof (Rigidbody2D))]
public class Test2_AutoRotation : MonoBehaviour
{
    // 回転中心
    public Transform centerPoint;

    // 子供を回転しないよう
    public bool notChildRotation;
    
    // 入れ子回転をするように
    public bool nestRotation;
    
    // 回転させるために必要な Rigidbody2D
    private Rigidbody2D rigidbody2D;

    // 出生地点で見て今どれだけ回ってるか
    private float angleBig;

    // 出生地点保存用
    private Vector3 defaultPosition;
    
    // Transform 向き保存用
    private Vector3 defaultUp;

    // 半径計算用中心
    private Vector3 center;

    // 回転する速度
    public float rotationSpeed = 30f;

    /// <summary>
    /// Captures the spawn pose once; with no centerPoint the center is the spawn position, the
    /// radius is zero and the object spins in place.
    /// </summary>
    void Start()
    {
        // Rigidbody2D を自動獲得しておく
        rigidbody2D= GetComponent<Rigidbody2D>();

        // 出生地点保存用
        defaultPosition = transform.position;

        // 出生地点保存用
        defaultUp = transform.right;

        //半径計算用中心 
        center = centerPoint != null ? centerPoint.position : defaultPosition;
    }

    void FixedUpdate()
    {
        // 回る弧度を回転スピードから求める
        float rota =  rotationSpeed / 180f * (float)Math.PI * Test2_TimeControl.DeltaTime; // 1回転 = 360度 = 2*PI ラジアン

        // 今の出生地点から見た座標を求める
        Vector3 oldPosition  = GetPosition(angleBig);

        // Angle in radians accumulated since spawn; it is never wrapped.
        angleBig += rota;

        // 回った後の出生地点から見た座標を求める
        Vector3 newPosition = GetPosition(angleBig);


        // Target z angle in degrees: the spawn right vector turned by angleBig.
        float rotz = GetLocalRotation(angleBig);

        //子供の回転を防ぐのに使った
        float diffRotZ = rotz - transform.localRotation.eulerAngles.z;


        // 現在地 = 今の位置 + 回る前と後の座標の 差
        Vector3 nowPosition = transform.position + (newPosition - oldPosition);

        // 現在地を本体に適用
        rigidbody2D.MovePosition(nowPosition);

        if(nestRotation == true)
        {
            // Turns by the gap between the target and the current local z angle instead of setting
            // an absolute angle.
            transform.Rotate(GetRotateDiff(diffRotZ));
        }
        else
        {
            // 回転を本体に適用
            rigidbody2D.MoveRotation(rotz);
        }

        // 子供への回転を防ぐ
        if(notChildRotation == true)
        {
            for(int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);
                
                 // Each child gets the opposite of the parent's turn for this step.
                 child.Rotate(-GetRotateDiff(diffRotZ));
            }
        }
    }
    
    /// <summary>
    /// Wraps a z-only angle as an Euler vector for Transform.Rotate.
    /// </summary>
    private Vector3 GetRotateDiff(float diffRZ)
    {
    	return new Vector3(0, 0, diffRZ);
    }


    // 現在の経過角を渡すと、出生位置から見た自分の座標を返す
    private Vector3 GetPosition(float angleBig)
    {
        // 円の中心から見て出生座標が
        Vector3 prepos = defaultPosition - center;

        // 円の中心から見て出生座標の今見て上のやつが
        Vector3 up = defaultPosition - center + defaultUp;

        // angleBig からこの時の回転の量を求める。
        Quaternion angleAxis = Quaternion.Euler(0,0,angleBig/(float)Math.PI * 180);

        // 上と中心から見た出生の座標（二つの小さい円）に回転をかける。
        Vector3 now = angleAxis * prepos;

        // 上と現在の座標に中心から見た座標を足して、中心に合わせる。
        Vector3 nowpos = now + center;

        return nowpos;
    }

    // 現在の経過角を渡すと、自分の回転角を返す
    private float GetLocalRotation(float angleBig)
    {
        // 円の中心から見て出生座標が
        Vector3 prepos = defaultPosition - center;
        
        // 円の中心から見て出生座標の今見て上のやつが
        Vector3 up = defaultPosition - center + defaultUp;
        
        // angleBig からこの時の回転の量を求める。
        Quaternion angleAxis = Quaternion.Euler(0,0,angleBig/ (float)Math.PI * 180);
        
        // 上と中心から見た出生の座標（二つの小さい円）に回転をかける。
        Vector3 now = angleAxis * prepos;
        // up minus prepos is defaultUp, so nowup - now is the spawn right vector turned by
        // angleBig.
        Vector3 nowup = angleAxis * up;
        
        // 方向を求める
        Vector3 nowdir = nowup - now;

        // Atan2 gives the direction's angle, converted to degrees; e.g. a spawn right of (1, 0)
        // and angleBig π/2 give (0, 1) and 90.
        return Mathf.Atan2(nowdir.y, nowdir.x) / (float)Math.PI  * 180;
    }
}//end class

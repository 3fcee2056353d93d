using System;
using System.Collections.Generic;
using UnityEngine;

public class Test2_SlopeGetter : MonoBehaviour
{
    private const float INF = (float)1e9;

    private Test2_HitManager hitManager;
    public float deltaAngle = 2 * Mathf.PI * 0.01f;
    public float raycastDist = 1;

    public class SlopeData
    {
        public bool detected;
        public float angle;

        public SlopeData()
        {
        }

        public SlopeData(float angle)
        {
            this.detected = true;
            this.angle = angle;
        }
    }

    // Use this for initialization
    void Start()
    {
        hitManager = GetComponent<Test2_HitManager>();
    }

    public static int GetGroundMask()
    {
        string[] groundLayerNames = {
            "Default",
            "Ground",
            "UnderTroughGround",
            "HookTroughGround",
            "GroundTroughGround",
        };

        int mask = 0;

        foreach (string name in groundLayerNames)
        {
            mask |= 1 << (LayerMask.NameToLayer(name) & 31);
        }

        return mask;
    }
    
    /*
     * 足元の傾斜を見て傾斜角度を返す
     */

    public SlopeData GetSlopeData()
    {
        int scale = 6;
        float[] angles = new float[scale * 2 + 1];
        for (int i = 0; i < scale; i++)
        {
            angles[i] = -(deltaAngle / scale) * (scale - i);
            angles[scale * 2 - i] = (deltaAngle / scale) * (scale - i);
        }

        List<Vector2> list = new List<Vector2>();

        for (int i = 0; i < angles.Length; i++)
        {
            float direction = angles[i] + -(0.5f * Mathf.PI);
            Vector2 norm = new Vector2(Mathf.Cos(direction), Mathf.Sin(direction));
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, norm, raycastDist, GetGroundMask());
            float minDist = INF;
            RaycastHit2D minHit = new RaycastHit2D();

            foreach (RaycastHit2D hit in hits)
            {
                if (hit.distance < minDist)
                {
                    minDist = hit.distance;
                    minHit = hit;
                }
            }

            if (minDist != INF)
            {
                list.Add(minHit.point);
            }
        }

        List<float> pointsHelix = new List<float>();

        for (int i = 0; i < list.Count - 1; i++)
        {
            Vector2 dif = list[i + 1] - list[i];
            pointsHelix.Add(dif.y / dif.x);
        }

        if (list.Count <= angles.Length / 2)
        {
            return new SlopeData();
        }

        float ave = 0;
        int average = pointsHelix.Count / 3;
        int count = 0;
        pointsHelix.Sort();

        for (int i = average; i < pointsHelix.Count - average; i++)
        {
            ave += pointsHelix[i];
            count++;
        }

        return new SlopeData(Mathf.Atan2(ave/count, 1));
    }
}

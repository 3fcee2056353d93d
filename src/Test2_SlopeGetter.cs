/*
 * Estimates the ground angle below the object by fanning raycasts downward, taking the nearest
 * ground hit of each ray and turning the hit points into a trimmed mean slope. GetSlopeData
 * reports detected = false with angle 0 when too few rays hit; otherwise the angle is in radians,
 * positive when the ground rises to the right.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Test2_SlopeGetter : MonoBehaviour
{
    private const float INF = (float)1e9;

    private Test2_HitManager hitManager;
    /// <summary>
    /// Half-width of the ray fan; the default 2 * pi * 0.01 is about 3.6 degrees.
    /// </summary>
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
            // A missing layer name gives -1, which & 31 turns into layer 31.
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
            // Builds 13 ray offsets: indices 0 to 5 run from -deltaAngle up to -deltaAngle/6,
            // index 6 stays 0 for straight down, and indices 7 to 12 mirror them, so hit points
            // generally come out ordered left to right.
            angles[i] = -(deltaAngle / scale) * (scale - i);
            angles[scale * 2 - i] = (deltaAngle / scale) * (scale - i);
        }

        List<Vector2> hitPoints = new List<Vector2>();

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
                hitPoints.Add(minHit.point);
            }
        }

        List<float> slopes = new List<float>();

        for (int i = 0; i < hitPoints.Count - 1; i++)
        {
            Vector2 dif = hitPoints[i + 1] - hitPoints[i];
            slopes.Add(dif.y / dif.x);
        }

        // At least 7 of the 13 rays must hit.
        if (hitPoints.Count <= angles.Length / 2)
        {
            return new SlopeData();
        }

        float slopeSum = 0;
        // Drops the lowest and highest third: 12 slopes lose 4 at each end and the middle 4 are
        // averaged.
        int trimCount = slopes.Count / 3;
        int count = 0;
        slopes.Sort();

        for (int i = trimCount; i < slopes.Count - trimCount; i++)
        {
            slopeSum += slopes[i];
            count++;
        }

        return new SlopeData(Mathf.Atan2(slopeSum/count, 1));
    }
}

/*
 * Moves the object around a closed four-sided loop: half of side A along speedA, side B along
 * speedB, all of A backward, B backward, then the other half of A. Each cycle therefore ends where
 * it began. GetMovedPosition gives the offset for a time, and FixedUpdate adds the change between
 * steps, keeping other movement; IsMoving always reports true.
 */
using UnityEngine;

public class Test2_SimpleMoveRectangle : MonoBehaviour
{
    public Vector2 speedA = new Vector2(2, 2);
    public Vector2 speedB = new Vector2(2, -2);
    public float moveTimeA = 1;
    public float moveTimeB = 2;
    public float moteTimeShift = 0;

    void Start()
    {
        // Shifts the starting phase, applied once below as a position offset.
        timeSum += moteTimeShift;
        this.transform.position += new Vector3(GetMovedPosition(timeSum).x, GetMovedPosition(timeSum).y, 0);
        
        
    }
    

    void FixedUpdate()
    {
        float oldTime = timeSum;

        timeSum += (Test2_TimeControl.DeltaTime);

        Vector2 diff = GetMovedPosition(timeSum) - GetMovedPosition(oldTime);

        transform.position += new Vector3(diff.x, diff.y, 0);
    }
    
    float timeSum;
    private Vector2 GetMovedPosition(float time)
    {
        // Cycle length is 2 * moveTimeA + 2 * moveTimeB; the defaults give 6.
        float timeDatum = moveTimeA/2 + moveTimeB + moveTimeA + moveTimeB + moveTimeA/2;
        
        // Removes the whole cycles counted from the current timeSum, truncated by the int cast.
        float zahyo = (time - ((int)(timeSum / timeDatum))  * timeDatum);


        if (zahyo < moveTimeA/2)
        {
            return speedA * zahyo;
        }
        else if (zahyo < moveTimeA/2 + moveTimeB)
        {
            // e.g. with the defaults at 2.5 this is (1, 1) + (4, -4) = (5, -3).
            return speedA * moveTimeA/2 + speedB * (zahyo - (moveTimeA/2));
        }
        else if (zahyo < moveTimeA/2 + moveTimeB + moveTimeA)
        {
            return speedA * moveTimeA/2 + speedB * moveTimeB - speedA * (zahyo - (moveTimeA/2 + moveTimeB));
        }
        else if (zahyo < moveTimeA/2 + moveTimeB + moveTimeA + moveTimeB)
        {
            return speedA * moveTimeA/2 + speedB * moveTimeB - speedA * moveTimeA - speedB * (zahyo - (moveTimeA/2 + moveTimeB + moveTimeA));
        }
        else 
        {
            // Last half of side A, reaching zero offset at the cycle end; e.g. 5.5 gives (-1, -1).
            return speedA * (zahyo - timeDatum);
        }
    }

    public bool IsMoving()
    {
        return true;
    }
}

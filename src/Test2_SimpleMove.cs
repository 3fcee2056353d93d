/*
 * Moves the object back and forth along speed in a repeating cycle: out for moveTime, pause for
 * waitTimeA, back past the start for twice moveTime, pause for waitTimeB, then return for
 * moveTime. GetMovedPosition maps cycle time to an offset, and FixedUpdate adds the change between
 * steps, so other movement of the transform is kept. With a hitManager the cycle waits for the
 * first hit. SoundPlay follows the same phases, looping the move clip while moving and playing the
 * stop clip once per pause.
 */
using System;
using UnityEngine;

public class Test2_SimpleMove : MonoBehaviour
{
    public bool isRespawnReset;
    public float startWait;
    public Vector2 speed = new Vector2(2, -1);
    public float moveTime = 2;
    public float waitTimeA = 3;
    public float waitTimeB = 3;
    /// <summary>
    /// Added to the cycle time in Start, so the cycle begins partway through.
    /// </summary>
    public float moteTimeShift = 0;

    public Test2_HitManager hitManager;
    /// <summary>
    /// Stays false until the first hit when a hitManager is assigned.
    /// </summary>
    private bool started;

    public AudioSource audioSourceMove;
    public AudioSource audioSourceStop;
    public AudioClip moveClipLoop;
    public AudioClip stopClip;

    [Serializable]
    class SoundSetting
    {
        public AudioClip stopSound;
        public AudioClip moveSound;
    }

    void Start()
    {
        timeSum += moteTimeShift;
        // Jumps to the offset for the shifted start time; e.g. with the defaults and a shift of 2
        // the object starts (4, -2) from where it was placed.
        this.transform.position += new Vector3(GetMovedPosition(timeSum).x, GetMovedPosition(timeSum).y, 0);

        if(hitManager == null)
        {
            started = true;
        }

        // Respawn is called through the static respawnAction event.
        Test2_SceneRespawnControl.respawnAction += Respawn;
    }

    void Respawn()
    {
        if(isRespawnReset)
        {
            // Restarts the cycle time from zero.
            timeSum = 0;
        }
    }


    void FixedUpdate()
    {
        // HitManager が無いならスルー
        if (hitManager != null)
        {
            if( hitManager.IsHit)
            {
                started = true;
            }
        }

        if(!started)
        {
            return;
        }
        
        float oldTime = timeSum;

        timeSum += (Test2_TimeControl.DeltaTime);
        
        // Moving by the difference keeps offsets from other code; e.g. with the defaults, going
        // from 1.0 to 1.02 s adds (0.04, -0.02).
        Vector2 diff = GetMovedPosition(timeSum) - GetMovedPosition(oldTime);
        
        transform.position += new Vector3(diff.x, diff.y, 0);
        
        
        SoundPlay(timeSum);
    }
    
    float timeSum;
    /// <summary>
    /// Set when the stop clip plays and cleared when the move loop starts, so each pause plays it
    /// once.
    /// </summary>
    bool stopSoundPlayed = false;

    void SoundPlay(float time)
    {
        float moveAllTime = (this.moveTime + waitTimeA + moveTime * 2 + waitTimeB + moveTime);
        
        // The array holds 0 twice, so this is max(0, time - startWait) wrapped by the cycle
        // length; before startWait the phase is 0.
        float zahyo = Mathf.Max( new float[]{0, 0, time - startWait }) % moveAllTime;
        
        // The first and last movement phases share the same sound handling.
        if (zahyo < moveTime || zahyo >= moveTime + waitTimeA + moveTime * 2 + waitTimeB)
        {
            if (audioSourceMove != null)
            {
                if (audioSourceMove.isPlaying == false)
                {
                    if (moveClipLoop != null)
                    {
                        SoundPlay_MoveLoop(moveClipLoop);
                        stopSoundPlayed = false; ;
                    }
                } 
            }
        }
        else if (zahyo < moveTime + waitTimeA)
        {
            //停止
            if (audioSourceMove != null)
            {
                if (audioSourceMove.isPlaying)
                    audioSourceMove.Stop();
            }
            if (stopSoundPlayed == false)
            {
                if (stopClip != null)
                {
                    //停止音
                    SoundPlay_StopSound(stopClip);
                    stopSoundPlayed = true;
                }
            }
        }
        else if (zahyo < moveTime + waitTimeA + moveTime * 2)
        {
            if (audioSourceMove != null)
            {
                if (audioSourceMove.isPlaying == false)
                {
                    if (moveClipLoop != null)
                    {
                        SoundPlay_MoveLoop(moveClipLoop);
                        stopSoundPlayed = false; ;
                    }
                }
            }
        }
        else if (zahyo < moveTime + waitTimeA + moveTime * 2 + waitTimeB)
        {
            if (audioSourceMove != null)
            {
                if (audioSourceMove.isPlaying)
                    audioSourceMove.Stop();
            }
            if (stopSoundPlayed == false)
            {
                if (stopClip != null)
                {
                    SoundPlay_StopSound(stopClip);
                    stopSoundPlayed = true;
                }
            }
        }
    }

    void SoundPlay_MoveLoop(AudioClip clip)
    {
            audioSourceMove.clip = clip;
            audioSourceMove.loop = true;
            audioSourceMove.Play();
    }

    void SoundPlay_StopSound(AudioClip clip)
    {      
            audioSourceStop.PlayOneShot(clip);
    }



    private Vector2 GetMovedPosition(float time)
    {
        // Cycle length is 4 * moveTime + waitTimeA + waitTimeB; the defaults give 2 + 3 + 4 + 3 +
        // 2 = 14.
        float moveAllTime = (this.moveTime + waitTimeA + moveTime * 2 + waitTimeB + moveTime);
        
        float zahyo = Mathf.Max( new float[]{0, 0, time - startWait }) % moveAllTime;


        if (zahyo < moveTime)
        {
            // Outward phase; e.g. phase 1 with the defaults gives (2, -1).
            return speed * zahyo;
        }
        else if (zahyo < moveTime + waitTimeA)
        {
            // First pause, held at the far end: (4, -2) with the defaults.
            return speed * moveTime;
        }
        else if (zahyo < moveTime + waitTimeA + moveTime * 2)
        {
            // The offset falls from +moveTime to -moveTime times speed; e.g. phase 7 gives speed *
            // (2 - (7 - 5)) = (0, 0).
            return speed * (this.moveTime - (zahyo - (moveTime + waitTimeA)));
        }
        else if (zahyo < moveTime + waitTimeA + moveTime * 2 + waitTimeB)
        {
            // Second pause on the opposite side: (-4, 2) with the defaults.
            return speed * -moveTime;
        }
        else 
        {
            // Return to the start; e.g. phase 13 gives speed * (13 - 14) = (-2, 1), reaching zero
            // at the cycle end.
            return speed * (zahyo -  moveAllTime);
        }
    }
    /// <summary>
    /// Uses the same phase split as GetMovedPosition on the current timeSum: true in the three
    /// movement phases, false in the pauses.
    /// </summary>
    public bool IsMoving()
    {
        float moveAllTime = (this.moveTime + waitTimeA + moveTime * 2 + waitTimeB + moveTime);
        
        float zahyo = Mathf.Max(0, timeSum - startWait) % moveAllTime;
        
        
        if (zahyo < moveTime)
        {
            return true;          
        }
        else if (zahyo < moveTime + waitTimeA)
        {
            return false;
        }
        else if (zahyo < moveTime + waitTimeA + moveTime * 2)
        {
            return true;
        }
        else if (zahyo < moveTime + waitTimeA + moveTime * 2 + waitTimeB)
        {
            return false;
        }
        else if (zahyo < moveAllTime)
        {
            return true;
        }
        return false;
    }
}

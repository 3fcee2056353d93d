/*
 * Drives a countdown dial. The static OnImage shows the dial panel and starts the count. Update
 * then lowers the remaining time each frame, turns the needle object in step with it, loops this
 * object's own sound and rings a bell once at each of two thresholds. OffImage hides the panel and
 * ends the count, so the looped sound stops on the next frame.
 */
using UnityEngine;

public class Test2_SlowTimerUI : SingletonMonoBehaviour<Test2_SlowTimerUI>
{
    public GameObject ImageParent;
    public GameObject ChoshinObject;

    public float viewChangeSpeed = 20;    // [sec/sec]

    public AudioClip bellSound;
    public AudioSource audioSourceBell;

    AudioSource audioSource;

    const float INF = 1e9f;

    // 残り時間　（呼び出した時点での設定時間）
    float timeLength;

    // 残り時間
    float restTime;

    // 描画用残り時間
    float viewValue = INF;

    // 鳴ってるか
    bool started;

    // 鳴ってる音
    int soundCount;

    // unlucky要素
    public float sound1Par = 0.5f;
    public float sound2Par = 0.75f;

	// Use this for initialization
	void Start () {
        audioSource = this.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        // 時間更新
        restTime -= Time.deltaTime;

        bool on = ChoshinObject != null;

        // きた！
        if (started)
        {
            // 見た目の時間更新
            float dif = Mathf.Min(restTime - viewValue, viewChangeSpeed * Time.deltaTime);
            // The drawn value falls with the real time at once. When a restart raises the time, it
            // climbs by at most viewChangeSpeed per second: from 3 toward 10 at speed 20, it gains
            // 0.32 in a 0.016 s frame.
            viewValue += dif;
            
            // The needle makes a full turn at the start and reaches zero when the time is out.
            ChoshinObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 * (viewValue / timeLength)));

            // 音の管理
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
            UpdateSound();
        }
        else
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
	}

    void UpdateSound()
    {
        // par is the fraction of time used. With timeLength 10, the first bell rings once restTime
        // falls below 5 (par over 0.5) and the second below 2.5 (over 0.75). soundCount keeps each
        // bell to a single ring.
        float par = 1 - (restTime / timeLength);
        if (soundCount == 0 && par > sound1Par)
        {
            audioSourceBell.PlayOneShot(bellSound);
            ++soundCount;
        }
        if(soundCount == 1 && par > sound2Par)
        {
            audioSourceBell.PlayOneShot(bellSound);
            ++soundCount;
        }
    }

    public void TimerStart(float time)
    {
        // 秒数設定
        restTime = time;
        timeLength = time;

        // 見た目
        if (!started)
        {
            // A restart while running keeps the current needle so it can animate up to the new
            // time.
            viewValue = time;
        }

        // 音
        soundCount = 0;

        started = true;
    }

    public void TimeEnd()
    {
        viewValue = INF;
        started = false;
    }

    public static void OnImage(float time)
    {
        if(SingletonMonoBehaviour<Test2_SlowTimerUI>.Instance == null)
        {
            return;
        }

        SingletonMonoBehaviour<Test2_SlowTimerUI>.Instance.ImageParent.SetActive(true);
        SingletonMonoBehaviour<Test2_SlowTimerUI>.Instance.TimerStart(time);
    }

    public static void OffImage()
    {
        if (SingletonMonoBehaviour<Test2_SlowTimerUI>.Instance == null)
        {
            return;
        }

        SingletonMonoBehaviour<Test2_SlowTimerUI>.Instance.ImageParent.SetActive(false);
        SingletonMonoBehaviour<Test2_SlowTimerUI>.Instance.TimeEnd();
    }
}

/*
 * Presents the time-attack screen. SetMode hides every panel, shows the one for the new mode,
 * plays the transition sound and sets whether the mouse is released. modeBefore holds the current
 * mode, and Update reads it to blink the rest-time text in ACTION_5SEC. The other public methods
 * fill the result panels (percent cursor, rankings, per-stage times) or forward button presses to
 * the time-attack control and scene changer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Test2_TimeAttackUI : MonoBehaviour 
{
    public enum Mode
    {
        NONE,
        ACTION_STOP,
        ACTION,
        ACTION_5SEC,    // 時間積み増しモード
        TIME_UP,
        CLEAR,
        CLEAR_RESULT,
        CLEAR_AFTER,    // メッセージを一定時間見たあとの状態
        LAST_PLAY,
        PAUSE
    }

    // 最後の5秒を赤くする制御
    public float last5secSet = 0.1f;
    public float last5secDef = 0.2f;

    public AudioSource audioSource;
    
    public Test2_MouseIcon mouseIcon;

    // mode!=ACTION のパーツ
    public GameObject    ActionLast5SecParent;
    // mode!=ACTION && mode!=ACTION_5SECの
    public GameObject    ActionRestTimeParent;
    // mode!=CLEAR
    public GameObject    ClearResultParent;
    // mode!=TIME_UP
    public GameObject    TimeUpParent;
    public GameObject    LastPlayParent;
    public GameObject    PauseParent;

    public Test2_TwitterWindow TwitterParent;

    public Text      ClearTime;
    public Text      ClearTimeMilli;
    public Image    NewRecord;

    public Text      StageTime;
    public Text      StageTimeMilli;
    public Text      RestTime;
    public Text      RestTimeMilliSec;
    public Text      RestTimeLast5Sec;
    public Text      TimeUpText;
    
    public GameObject     clearRankS;   
    public GameObject     clearRankA;   
    public GameObject     clearRankB;   
    public GameObject     clearRankC;   

    public RectTransform minimapLeft;
    public RectTransform minimapRight;
    public RectTransform cursor;
    public Text             timeUpParText;
    public Text practiceText;

    public GameObject rankExp;

    public Text[] rankingText;
    public GameObject[] rankingParent;

    public Text[] stageTimeText;
    public GameObject[] stageTimeParent;

    public Color last5SecColor;

    Test2_TimeAttackControl.Data timeAttackData;

    float timeLimit;

    Mode modeBefore;

    Test2_ActionGameSystem actionGameSystem;

    Test2_TimeAttackControl timeAttackControl;

    Color def5SecColor;


    public AudioClip stageClearClip;
    public AudioClip timeUpClip;
    public AudioClip pauseOpenClip;
    public AudioClip pauseCloseClip;

	// Use this for initialization
	void Start () 
    {
        // Requires an object named ActionGameSystem in the scene. Its timeAttackControl serves the
        // retry and clear-window buttons.
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        timeAttackControl = actionGameSystem.timeAttackControl;
        // This starting color of the text is shown during the off phase of the blink.
        def5SecColor = RestTime.color;
	}
	
	// Update is called once per frame
    void Update()
    {
        if(modeBefore == Mode.ACTION_5SEC)
        {
            // One blink cycle is last5secDef plus last5secSet, and rest is Time.time modulo that
            // cycle. With 0.2 and 0.1, Time.time 1.25 gives rest 0.05 and the default color, while
            // 1.45 gives rest 0.25 and last5SecColor.
            float repeat = last5secDef + last5secSet;
            float rest = Time.time - (int)(Time.time / repeat) * repeat;
            Color col = rest >= last5secDef ? last5SecColor : def5SecColor;
            RestTime.color = col;
            RestTimeMilliSec.color = col;
        }
	}

    // やり直しボタン
    public void RetryScene()
    {
        timeAttackControl.Retry();
    }

    // チュートリアル終わったらメニューに戻る
    public void LoadTutorialEnd()
    {
        // The scene load is handed to the scene changer as a callback instead of running here.
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(() =>
        {
            Application.LoadLevel("Story_AfterTutorial");
        });
    }

    // ホームに戻る
    public void LoadHome()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(() =>
        {
            Application.LoadLevel("Home");
        });
    }

    public void SetValues(Test2_TimeAttackControl.Data data)
    {
        timeAttackData = data;
    }

    public Mode GetMode()
    {
        return modeBefore;
    }

    public void SetMode(Mode mode)
    {
        // Setting the same mode again returns early, so no sound replays and the panels are left
        // as they are.
        if (mode == modeBefore)
        {
            return;
        }
        // This runs before modeBefore is updated, so it still sees the old mode next to the new
        // one.
        PlayChangeUISound(modeBefore, mode);
        modeBefore = mode;

        // Every mode starts from all panels hidden. NONE, ACTION_STOP and CLEAR leave them all
        // hidden.
        SetAllActiveFallse();   

        if (mode == Mode.ACTION)
        {
            SetActive(ActionRestTimeParent, true);
        }

        if (mode == Mode.ACTION_5SEC)
        {
            SetActive(ActionRestTimeParent, true);
        }

        if (mode == Mode.TIME_UP)
        {
            SetActive(TimeUpParent, true);
        }

        if (mode == Mode.CLEAR_RESULT)
        {
            SetActive(ClearResultParent, true);
        }

        if (mode == Mode.LAST_PLAY)
        {
            SetActive(LastPlayParent, true);
        }

        if (mode == Mode.PAUSE)
        {
            SetActive(PauseParent, true);
        }
        if (mode == Mode.CLEAR_AFTER)
        {
            SetActive(ActionRestTimeParent, true);
        }

        SetMouseRelease(mode);
    }

    void PlayChangeUISound(Mode prev, Mode next)
    {
        // ついにクリアされた
        if(next == Mode.CLEAR_RESULT)
        {
            PlayClearSound();
        }
        // クリア結果の時間あとの状態
        if (next == Mode.CLEAR_AFTER)
        {
            PlayClearAfterSound();
        } 
        // ポーズおされた！
        if(next == Mode.PAUSE)
        {
            PlayPauseSound();
        }
        // ポーズ解除を押された！
        if(prev == Mode.PAUSE)
        {
            // This is checked apart from next, so leaving PAUSE for TIME_UP plays both the close
            // sound and the time-up sound.
            PlayPauseBackSound();
        }
        // 残念ながら時間切れです
        if(next == Mode.TIME_UP)
        {
            PlayTimeUpSound();
        }
    }

    // ステージクリア時のサウンド
    public float stageClearBgmMin = 0.2f;
    void PlayClearSound()
    {
        audioSource.PlayOneShot(stageClearClip);
        // The BGM is lowered to stageClearBgmMin on CLEAR_RESULT and set back to full volume on
        // CLEAR_AFTER.
        SingletonMonoBehaviour<Test2_BGMManager>.Instance.SetBGMVolume(stageClearBgmMin);

    }
    void PlayClearAfterSound()
    {
        SingletonMonoBehaviour<Test2_BGMManager>.Instance.SetBGMVolume(1);
    }    

    // ポーズ画面開いた時
    void PlayPauseSound()
    {
        audioSource.PlayOneShot(pauseOpenClip);
    }

    // ポーズ画面閉じた時
    void PlayPauseBackSound()
    {
        audioSource.PlayOneShot(pauseCloseClip);
    }    

    // 時間切れの音
    void PlayTimeUpSound()
    {
        audioSource.PlayOneShot(timeUpClip);
        SingletonMonoBehaviour<Test2_BGMManager>.Instance.StopBGM();
        
    }

    void SetMouseRelease(Mode mode)
    {
        // The cursor is released only on the pause, clear-result and time-up screens.
        mouseIcon.isReleased =
            mode == Mode.PAUSE ||
            mode == Mode.CLEAR_RESULT ||
            mode == Mode.TIME_UP;
    }

    // ツイート
    public void OpenTwitterWindow()
    {
        TwitterParent.OpenWindow_WithCapture();
    }

    // 再開処理
    System.Action _RestartFunction;

    // ポーズ処理
    public void SetPause(System.Action RestartFunction)
    {
        // 再開処理をセットしとく
        _RestartFunction = RestartFunction;
        // モードポーズにする
        SetMode(Mode.PAUSE);
    }

    // ポーズから戻る処理
    public void UnsetPause_FunctionCall()
    {
        // Runs the callback stored by the latest SetPause; the callback is kept after the call.
        _RestartFunction();
    }

    public void SetAllActiveFallse()
    {
        SetActive(ActionLast5SecParent, false);
        SetActive(ActionRestTimeParent, false);
        SetActive(ClearResultParent, false);
        SetActive(TimeUpParent, false);
        SetActive(LastPlayParent, false);
        SetActive(PauseParent, false);
    }

    void SetActive(GameObject g, bool flg)
    {
        if(g != null)
        {
            g.SetActive(flg);
        }
    }

    // パー％渡して、カーソル動かす
    public void SetGameOverPar(float par)
    {
        // par%表示
        int percent = Mathf.Min(99,(int)(par*100 + 0.5));   // パー％では最大９９
        // percent rounds par to the nearest percent, capped at 99: par 0.456 gives 46%, and 0.995
        // would round to 100 but shows 99. The cursor is then placed on the world-space line
        // between the two minimap ends: par 0 at the left end, 0.5 at the midpoint.
        timeUpParText.text = percent + "%";

        // カーソル動かす
        cursor.transform.position = (minimapRight.position - minimapLeft.position) * par + minimapLeft.position;
    }

    // ランキング最大５
    public void SetRankingText(string[] rankingStr)
    {
        // 初期化
        for (int i = 0; i < rankingText.Length; ++i)
        {
            rankingText[i].text = string.Empty;
        }

        // テキスト割り当て
        int rankingCount = Mathf.Min(rankingStr.Length, rankingText.Length);
        // Strings beyond the number of text slots are dropped, and slots without a string stay
        // empty.
        for (int i = 0; i < rankingCount; ++i)
        {
            rankingText[i].text = rankingStr[i];
        }

        // 表示するもの調整
        for (int i = 0; i < rankingParent.Length; ++i)
        {
            // A row stays visible only if it received a non-empty string. With 3 strings and 5
            // rows, rows 4 and 5 are hidden.
            bool isShow = i < rankingCount && rankingText[i].text != string.Empty;
            rankingParent[i].SetActive(isShow);
        }
    }

    // ステージごとのタイム
    public void SetStageTime(List<int> stageNumbers, List<string> times)
    {
        // 初期化
        for (int i = 0; i < stageTimeText.Length; ++i)
        {
            // The same index is used for both arrays, so stageTimeParent must be at least as long
            // as stageTimeText.
            stageTimeText[i].text = string.Empty;
            stageTimeParent[i].SetActive(false);
        }

        // stageNumbers holds 1-based stage numbers, and times is the matching list of times.
        // stageNumbers {2, 4} fills and shows slots 1 and 3.
        for (int i = 0; i < stageNumbers.Count;++i )
        {
            stageTimeParent[stageNumbers[i] - 1].SetActive(true);    // -1するのはステージ評価は１オリジンだから
            stageTimeText[stageNumbers[i] - 1].text = times[i];
        }
    }

    public void CloseClearWindow()
    {
        // Hides the panel directly instead of through SetMode, so modeBefore, the sounds and the
        // cursor release stay unchanged.
        ClearResultParent.SetActive(false);
        timeAttackControl.CloseClearStage();
    }
}

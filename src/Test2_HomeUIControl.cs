/*
 * Drives the home screen: it clears practice and extra mode through Test2_SaveControl on load,
 * switches between the pop-up menu and the practice, config, data and select panels, and starts
 * stages. Opening a panel hides the pop-up, collapses every Test2_PopButton gathered in Start and
 * takes control away from the player; OpenPopUpUI hides all panels and gives control back. Each
 * stage start first writes the static Test2_TimeAttackControl.s_timeLimit, then passes a private
 * loader to Test2_SceneChangeEffecter.LoadCircleEffecterClose, and that loader sets the mode flags
 * and loads the scene. Progress comes from the saved StageClear1 to StageClear4 flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Test2_HomeUIControl : MonoBehaviour {

    public string firstSceneName = string.Empty;

    public GameObject popUpUI;
    public GameObject practiceUI;
    public GameObject configUI;
    public GameObject dataUI;
    public GameObject selectUI;

    public RectTransform EndCursorPosition;

    /// <summary>
    /// Limits in whatever unit Test2_TimeAttackControl uses; the matching start method copies one
    /// into its static s_timeLimit before the transition is requested.
    /// </summary>
    public float normalStage1Limit = 300.0f;
    public float normalStage2Limit = 300.0f;
    public float normalStage3Limit = 240.0f;
    public float normalStage4Limit = 480.0f;
    public float normalStage5Limit = 480.0f;
    public float extraTimeLimit = 240.0f;

    /// <summary>
    /// Filled once in Start, so ResetPopButton and every panel opener depend on Start having run
    /// first.
    /// </summary>
    Test2_PopButton[] popButtons;

    public AudioClip openWindow;
    public AudioSource audioSource;

    public Test2_PlayerMain player;

    public Image practiceNotice;

    public Text doorText;

    public    string        tutorialName;
    public    string        stage1Name;
    public    string        stage2Name;
    public    string        stage3Name;
    public    string        stage4Name;
    public    string        stage5Name;
    public    string        staffRollName;

    /// <summary>
    /// Runs before any Start, so no other component sees practice or extra mode left on from an
    /// earlier scene; the tutorial's practice entry is saved as open under "PracticeOpen" followed
    /// by tutorialName.
    /// </summary>
    void Awake()
    {
        Test2_SaveControl.SetPracticeMode(false);
        Test2_SaveControl.SetExtraMode(false);

        if(audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        Test2_SaveControl.SetBool("PracticeOpen" + tutorialName, true);
    }

    void Start()
    {
        // Only the Test2_PopButton objects active at this moment are collected; SetTutorialEnd is
        // then recorded in the save data.
        popButtons = FindObjectsOfType<Test2_PopButton>();
        Test2_SaveControl.SetTutorialEnd();

        Test2_SaveControl.SetPracticeMode(false);
        // Computed once here, so the label does not change if clear flags change while this scene
        // is open.
        doorText.text = GetDoorText();
    }

    /// <summary>
    /// While Escape is held, every frame maps EndCursorPosition from an 800 by 600 layout, origin
    /// at its centre, to screen pixels. Example: anchored position (100, -50) plus half the size
    /// gives (500, 250); on a 1600 by 1200 screen both axes are doubled to (1000, 500), which goes
    /// to ProMouse.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape)) {
            Vector2 rtsize = new Vector2(800, 600);
            Vector2 position = EndCursorPosition.anchoredPosition;

            position += new Vector2(rtsize.x / 2, rtsize.y / 2);

            position.x *= Screen.width / rtsize.x;
            position.y *= Screen.height / rtsize.y;

            ProMouse.Instance.SetCursorPosition((int)position.x, (int)position.y);
        }

    }

    /// <summary>
    /// max is the highest stage whose clear flag is set, not a count: with only StageClear1 and
    /// StageClear3 set it is 3, so the label names stage 4; with StageClear4 set the extra-mode
    /// label is used.
    /// </summary>
    string GetDoorText()
    {
        int max = 0;
        for (int i = 1; i <= 4; i++) {
            if (Test2_SaveControl.GetBool("StageClear" + i)) {
                max = i;
            }
        }

        if (max < 4) {
            return "ステージ" + (max + 1) + "を始める";
        }
        else {
            return "エキストラモードを始める";
        }
    }

    /// <summary>
    /// Collapses each collected pop button at once, without waiting for it to shrink.
    /// </summary>
    void ResetPopButton()
    {
        foreach (var pb in popButtons) {
            pb.Off();
        }
    }

    public void EndGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The practice panel also hides the practice notice and clears the saved PracticeOpenNow flag
    /// before opening.
    /// </summary>
    public void OpenPracticeUI() {
        practiceNotice.gameObject.SetActive(false);
        Test2_SaveControl.SetBool("PracticeOpenNow", false);
        popUpUI.SetActive(false);
        ResetPopButton();
        player.canControl = false;
        audioSource.PlayOneShot(openWindow);
        practiceUI.SetActive(true);
    }

    public void OpenConfigUI()
    {
        popUpUI.SetActive(false);
        ResetPopButton();
        player.canControl = false;
        audioSource.PlayOneShot(openWindow);
        configUI.SetActive(true);
    }

    public void OpenDataUI()
    {
        popUpUI.SetActive(false);
        ResetPopButton();
        player.canControl = false;
        audioSource.PlayOneShot(openWindow);
        dataUI.SetActive(true);
    }

    /// <summary>
    /// Unlike the other panels, the select panel opens without the window sound.
    /// </summary>
    public void OpenSelectUI()
    {
        popUpUI.SetActive(false);
        ResetPopButton();
        player.canControl = false;
        selectUI.SetActive(true);
    }

    /// <summary>
    /// Hides all four panels together, so it works from whichever panel is open.
    /// </summary>
    public void OpenPopUpUI()
    {
        popUpUI.SetActive(true);
        player.canControl = true;

        practiceUI.SetActive(false);
        configUI.SetActive(false);
        dataUI.SetActive(false);
        selectUI.SetActive(false);
    }

    public void ChangeHookChanMode()
    {
    }

    /// <summary>
    /// The transition is given an inline callback that loads the staffRollName scene.
    /// </summary>
    public void OpenStafllRoll()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(delegate { Application.LoadLevel(staffRollName); });
    }

    /// <summary>
    /// Uses the same highest-cleared rule as GetDoorText so the door does what its label says: next
    /// runs from 1 to 5 and only one branch matches; 5 goes to extra mode, not Stage5Start.
    /// </summary>
    public void DoorOpen()
    {
        int max = 0;
        for (int i = 1; i <= 4; i++) {
            if (Test2_SaveControl.GetBool("StageClear" + i)) {
                max = i;
            }
        }

        int next = max + 1;
        if (next == 1) NormalStart();
        if (next == 2) Stage2Start();
        if (next == 3) Stage3Start();
        if (next == 4) Stage4Start();
        if (next == 5) ExtraStart();
    }

    public void ExtraStart()
    {
        Test2_TimeAttackControl.s_timeLimit = extraTimeLimit;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(StartExtraStage);
    }

    public void NormalStart()
    {
        Test2_TimeAttackControl.s_timeLimit = normalStage1Limit;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_NormalStart);
    }

    /// <summary>
    /// Picks the lowest stage among 1 to 3 whose clear flag is unset, otherwise 4, without reading
    /// StageClear4. Example: only stages 1 and 3 cleared gives 2, while DoorOpen would pick 4.
    /// </summary>
    public void IntaruptStart()
    {
        int firstUncleared = 4;
        for (int i = 1; i < 4; i++) {
            if (!Test2_SaveControl.GetBool("StageClear" + i)) {
                firstUncleared = i;
                break;
            }
        }

        if (firstUncleared == 1) NormalStart();
        if (firstUncleared == 2) Stage2Start();
        if (firstUncleared == 3) Stage3Start();
        if (firstUncleared == 4) Stage4Start();
    }

    public void Stage2Start()
    {
        Test2_TimeAttackControl.s_timeLimit = normalStage2Limit;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage2Start);
    }

    public void Stage3Start()
    {
        Test2_TimeAttackControl.s_timeLimit = normalStage3Limit;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage3Start);
    }

    public void Stage4Start()
    {
        Test2_TimeAttackControl.s_timeLimit = normalStage4Limit;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage4Start);
    }

    public void Stage5Start()
    {
        Test2_TimeAttackControl.s_timeLimit = normalStage5Limit;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage5Start);
    }

    /// <summary>
    /// Transition callbacks: each passes its scene name on to StartStage.
    /// </summary>
    void _NormalStart()
    {
        StartStage(stage1Name);
    }

    void _Stage2Start()
    {
        StartStage(stage2Name);

    }

    void _Stage3Start()
    {
        StartStage(stage3Name);
    }

    void _Stage4Start()
    {
        StartStage(stage4Name);
    }

    void _Stage5Start()
    {
        StartStage(stage5Name);
    }

    /// <summary>
    /// Practice entry points: each runs the transition and then opens its stage in practice mode.
    /// </summary>
    public void Stage1Open()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage1Open);
    }

    public void Stage2Open()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage2Open);
    }

    public void Stage3Open()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage3Open);
    }

    public void Stage4Open()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage4Open);
    }

    public void Stage5Open()
    {
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(_Stage5Open);
    }

    void _Stage1Open()
    {
        OpenNormalStagePractice(stage1Name);
    }

    void _Stage2Open()
    {
        OpenNormalStagePractice(stage2Name);
    }

    void _Stage3Open()
    {
        OpenNormalStagePractice(stage3Name);
    }

    void _Stage4Open()
    {
        OpenNormalStagePractice(stage4Name);
    }

    void _Stage5Open()
    {
        OpenNormalStagePractice(stage5Name);
    }

    /// <summary>
    /// Practice mode on and extra mode off must be saved before the load so the new scene reads
    /// them.
    /// </summary>
    private void OpenNormalStagePractice(string sceneName)
    {
        Test2_SaveControl.SetPracticeMode(true);
        Test2_SaveControl.SetExtraMode(false);
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// Normal play: both mode flags are saved off before the scene loads.
    /// </summary>
    private void StartStage(string sceneName)
    {
        Test2_SaveControl.SetPracticeMode(false);
        Test2_SaveControl.SetExtraMode(false);
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// Extra mode reuses the stage1Name scene with the extra flag saved on.
    /// </summary>
    private void StartExtraStage()
    {
        Test2_SaveControl.SetPracticeMode(false);
        Test2_SaveControl.SetExtraMode(true);
        Application.LoadLevel(stage1Name);
    }
}

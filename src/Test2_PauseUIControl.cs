/*
 * Pause menu. Every frame it reads the progress ratio from actionGameSystem.shinChokuLogger and
 * slides a face marker between the par0 and par100 anchors, with a percent label. The home and
 * retry buttons set the time scale back to 1, close the menu and leave through the scene-change
 * transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_PauseUIControl : MonoBehaviour {

    public RectTransform par0;
    public RectTransform par100;
    public RectTransform parFace;
    public Text parText;

    Test2_ActionGameSystem actionGameSystem;
    public KeyCode retryKey;

    public string homeSceneName = "Home";

	// Use this for initialization
	void Start () {
        // A near-zero value puts the face at the par0 end with 0% before actionGameSystem has been
        // found.
        SetFace(0.0001f);
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
	}
	
	// Update is called once per frame
	void Update () {
        Call();
	}

    public void Call()
    {
        SetFace(actionGameSystem.shinChokuLogger.GetShinchokuPar());
    }

    public void PushHomeBack()
    {
        // Time scale goes back to 1 before the transition starts, so time-scaled updates run
        // during and after it.
        Time.timeScale = 1;
        Test2_SceneChangeEffecter.LoadCircleEffecterClose(delegate { Application.LoadLevel(homeSceneName); });
        gameObject.SetActive(false);
    }

    public void PushContinue()
    {
        Debug.Log("continue");
    }

    public void PushRetry()
    {
        Time.timeScale = 1;
        // UIを閉じる
        gameObject.SetActive(false);
        // The fast transition is given the time attack control's Retry as its callback.
        Test2_SceneChangeEffecter.LoadCircleEffecterCloseFast(actionGameSystem.timeAttackControl.Retry);
    }

    /// <summary>
    /// Linear placement: with par0 at x -200, par100 at x 200 and par 0.25, the face goes to -100
    /// and the label reads 25%. The tiny addition before the int cast lifts products that float
    /// rounding left just below a whole number; par is not clamped.
    /// </summary>
    public void SetFace(float par)
    {
        float    par0X  = par0.anchoredPosition.x;
        float    par100X  = par100.anchoredPosition.x;

        Vector2    facePosition   = parFace.anchoredPosition;

        facePosition.x = (par100X-par0X)*par + par0X;

        parFace.anchoredPosition    = facePosition;

        parText.text    =  ((int)(par * 100 + 0.000001f)) +  "%";
    }
}

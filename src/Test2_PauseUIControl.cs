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
        Test2_SceneChangeEffecter.LoadCircleEffecterCloseFast(actionGameSystem.timeAttackControl.Retry);
    }

    public void SetFace(float par)
    {
        float    h0  = par0.anchoredPosition.x;
        float    h1  = par100.anchoredPosition.x;

        Vector2    v   = parFace.anchoredPosition;

        v.x = (h1-h0)*par + h0;

        parFace.anchoredPosition    = v;

        parText.text    =  ((int)(par * 100 + 0.000001f)) +  "%";
    }
}

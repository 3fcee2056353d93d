/*
 * On the first hit reported by hitManager, waits delayTime seconds and runs the circle-close
 * transition, then loads a scene. It stores loadKey in the static LoadKey so a
 * Test2_SceneStartPoint in the new scene can place the player. An empty sceneName reloads the
 * current scene, and in practice mode the home scene is loaded instead unless stageConnect is set.
 */
using System.Collections;
using UnityEngine;

public class Test2_SceneMoveArea : MonoBehaviour
{
    public Test2_HitManager hitManager;
    public string sceneName;
    public string homeSceneame = "Home";
    public string loadKey;
    public bool stageConnect;
    public float delayTime;
    
    private bool onceHit;
    
    private Test2_ActionGameSystem actionGameSystem;
    

    public static string LoadKey { get; set; }
    
    public static void ResetKey()
    {
        LoadKey = string.Empty;
    }

    void Start()
    {
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
    }

    void Update()
    {
        if(hitManager.IsHit && !onceHit)
        {
            LoadMoveScene();
            // Set after the load starts, so later frames of the same contact never queue a second
            // load.
            onceHit = true;
        }
    }


    public void LoadMoveScene()
    {
        StartCoroutine(LoadMoveSceneWait(this.delayTime));
    }
    
    IEnumerator LoadMoveSceneWait(float time)
    {
        yield return new WaitForSeconds(time);

        Test2_SceneChangeEffecter.LoadCircleEffecterClose(LoadFunc);
    }

    void LoadFunc()
    {
    	string loadSceneName = Application.loadedLevelName;
        

        if(sceneName != string.Empty)
        {
        	loadSceneName = sceneName;
        }

        if(!stageConnect && actionGameSystem.IsPracticeMode())
        {
        	loadSceneName = homeSceneame;
        }

        LoadKey = loadKey;
        Application.LoadLevel(loadSceneName);
    }
}

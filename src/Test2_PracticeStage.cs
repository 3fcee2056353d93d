/*
 * Detail panel for the practice menu, hidden at Start. LoadStageInfo fills it with a thumbnail,
 * the prize sprite, the best time and the target scene, then shows it. StartPractice plays the
 * closing transition and loads that scene in practice mode. If the entry asks for a timed run, it
 * sets the time-attack limit instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;



public class Test2_PracticeStage : MonoBehaviour
{
	public Image samnailImage;
	public Image prizeImage;
	public Text timeText;
	public GameObject startButton;

	public Sprite newSprite;
	public Sprite noneSprite;
	public Sprite bronzeSprite;
	public Sprite silverSprite;
	public Sprite goldSprite;

	public Vector2 setDefault = new Vector2( 0f, 780f );
	public Vector2 setDiff = new Vector2( 0f, -40f );

	private string nextSceneName = string.Empty;
	private Test2_PracticeList.TimeUpPractice nextSceneTimeUp;


	// Use this for initialization
	void Start () 
	{
		this.PracticeSetActive( false );
	}

	private void PracticeSetActive( bool active )
	{
		prizeImage.gameObject.SetActive( active );
		timeText.gameObject.SetActive( active );
		startButton.SetActive( active );
	}

	// ステージ開始ボタン押下時
	public void StartPractice()
	{
		// Before any LoadStageInfo call there is no scene, so the button does nothing.
		if( nextSceneName == string.Empty ) return;
		Test2_SceneChangeEffecter.LoadCircleEffecterClose( _StartPractioce );
	}

	private void _StartPractioce()
	{
		Test2_SaveControl.SetPracticeMode( true );
		Test2_SaveControl.SetExtraMode( false );

		// A timed run clears the practice flag just set, so the scene starts in neither practice
		// nor extra mode, with the given limit.
		if( nextSceneTimeUp.doTimeUp ){
			Test2_TimeAttackControl.s_timeLimit = nextSceneTimeUp.time;
			Test2_SaveControl.SetPracticeMode( false );
			Test2_SaveControl.SetExtraMode( false );
		}

		Application.LoadLevel( nextSceneName );
	}

	public void LoadStageInfo( int num, Sprite samnail, Sprite prize, string sceneName, Test2_PracticeList.TimeUpPractice timeUpPractice )
	{
		this.PracticeSetActive( true );

		samnailImage.sprite = samnail;
		prizeImage.sprite = prize;

		List<Test2_PlayerLogManager.ClearData>  timeList = Test2_PlayerLogManager.GetSortedClearDat( sceneName, true );
		// Shown when no clear is logged; otherwise the first entry of the sorted list is used.
		string timeText = "--:--'--";
		if( timeList.Count >= 1 ){
			var data = timeList[0];
			timeText = new Test2_TimeConverter( data.time ).GetAllText();
		}

		this.timeText.text = timeText;

		nextSceneName = sceneName;
		nextSceneTimeUp = timeUpPractice;
	}

	public Vector2 GetPosition( int num )
	{
		// Stacks entries down from setDefault: with the defaults, entry 2 sits at (0, 700).
		return setDefault + setDiff * num;
	}
	
}

/*
 * One practice-menu entry: it shows a two-digit stage number and name, or "--" while the stage is
 * locked. It also shows a prize sprite and takes its position, both from the shared
 * Test2_PracticeStage panel. Start picks the state from save flags: locked gives NONE, open but
 * not cleared gives NEW, cleared gives GOLD. UpdateEditor runs every frame, in edit mode too, and
 * redoes the sprite and position only when state or stageNum change.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class Test2_PracticeList : MonoBehaviour 
{
	public string stageName = "Stage Name";
	public Image prizeImage;
	public Text stageStr;
	public Test2_PracticeStage practiceSetting;
	public string sceneName = string.Empty;

	public Sprite transparent;
	
	public int stageNum;
	/// <summary>
	/// The -1 makes the first UpdateEditor place the entry, unless stageNum is itself -1.
	/// </summary>
	private int prevNum = -1;

	public Sprite samnail;

	public TimeUpPractice timeUpPractice;
	[System.Serializable]
	public class TimeUpPractice
	{
		public bool doTimeUp = false;
		public float time;
	}

	[HideInInspector]
	public State state = State.GOLD;
	public enum State
	{
		GOLD = 0, NONE, NEW, BRONZE, SILVER
	}
	/// <summary>
	/// A cast of -1 matches no named state, so the first UpdateEditor sets the prize sprite.
	/// </summary>
	private State prevState = (State)(-1);

	void Start()
	{
		// This runs before state is chosen below, so the sprite for that state appears on the next
		// Update.
		UpdateEditor();
		bool open = this.IsOpen();
		bool clear = this.IsClear();
		if( ! open ){
			state = State.NONE;
		}
		else if( ! clear ){
			state = State.NEW;
		}
		else{
			state = State.GOLD;
		}
			
	}

	private bool IsOpen()
	{
		// In the editor every entry counts as open, so labels show while laying out the list.
		if( ! Application.isPlaying ) return true;

		return Test2_SaveControl.GetBool( "PracticeOpen" + sceneName );
	}

	private bool IsClear()
	{
		return Test2_SaveControl.GetBool( "StageClear" + sceneName );
	}

	void Update()
	{
		UpdateEditor();
	}

	[ContextMenu("StageSetting")]
	private void UpdateEditor()
	{
		if( state != prevState ){
			prevState = state;
			prizeImage.sprite = this.GetPrizeSprite( state );
		}

		// Pads to two digits: stageNum 3 gives "03  name", and 12 gives "12  name".
		string text = ( stageNum >= 10 ? string.Empty : "0" ) + stageNum;
		text += "  " + stageName;

		bool open = this.IsOpen();
		stageStr.text = ( open ? text : "--" );

		// 位置を再設定
		if( stageNum != prevNum ){
			prevNum = stageNum;
			Vector2 setPos = practiceSetting.GetPosition( stageNum );
			RectTransform rectTra = this.GetComponent<RectTransform>();
			rectTra.anchoredPosition = setPos;
		}
	}

	private Sprite GetPrizeSprite( State state )
	{
		if( state == State.NONE ){
			return practiceSetting.noneSprite;
		}
		else if( state == State.NEW ){
			return practiceSetting.newSprite;
		}
		else if( state == State.BRONZE ){
			return practiceSetting.bronzeSprite;
		}
		else if( state == State.SILVER ){
			return practiceSetting.silverSprite;
		}
		else if( state == State.GOLD ){
			return practiceSetting.goldSprite;
		}

		return null;
	}

	public void OpenStageInfo()
	{
		bool open = this.IsOpen();
		if( open ){
			Sprite prize = this.GetPrizeSprite( state );
			practiceSetting.LoadStageInfo( stageNum, samnail,  prize, sceneName, timeUpPractice );
		}
	}

}

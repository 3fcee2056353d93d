/*
 * Runs a stage's time-attack timer and its result flow. Passed time and the limit live in static
 * fields, so they carry across scene loads until Start reinitializes them. Each Update advances
 * the timer through RestTimeControl, then picks a UI mode: running, last seconds, time-up, waiting
 * for the player's death, clear result, or after-clear. SetClearStage reports a clear and
 * CloseClearStage ends it, while Pause and UnsetPause freeze the player and time. Results go to
 * the player log, the save data and the share image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Test2_TimeAttackControl : MonoBehaviour
{
	/// <summary>
	/// These backing fields are static, so they outlive scene loads; this is how passed time and
	/// the limit reach the next scene.
	/// </summary>
	static float _passedTime;
	static float _timeLimit;
	/// <summary>
	/// Either static setter raises this flag, so it turns true once SetRestTime advances passed
	/// time or AddTime changes the limit. Start reads it to decide whether to reinitialize.
	/// </summary>
	static bool _isSetted;


	/// <summary>
	/// Time spent in the current scene. Unlike s_passedTime, it is zeroed in Start when
	/// stageTimeReset is set and in Retry, and it is the time that gets ranked and saved on clear.
	/// </summary>
	public static float stageTime { set; get; }		

	public static float s_passedTime {
		set {
			_passedTime = value;
			_isSetted = true;
		}
		get {
			return _passedTime;
		}
	}

	public static float s_timeLimit {
		set {
			_timeLimit = value;
			_isSetted = true;
		}
		get {
			return _timeLimit;
		}
	}

	public static bool IsSetted()
	{
		return _isSetted;
	}

	public static void ResetTime()
	{
		_passedTime = 0;
		_timeLimit = 0;
		_isSetted = false;
	}

	/// <summary>
	/// Lowers only the flag; the time values are left as they are.
	/// </summary>
	public static void OffSetflg()
	{
		_isSetted = false;
	}

	public bool stageTimeReset = true;

	public TextAsset		timeAttackCSV;

	public bool		timeStop;
	public bool		timeReset;
	public Test2_TimeAttackCSVLoader.Data		timeLimitSetting;
	public string	titleSceneName;

	public Test2_PlayerMain		playerMain;
	public Test2_MouseCursorLimt		mouseCursorLimit;

	public RestTimeControl restTimeControl;
	public Data timeAttackData;

	/// <summary>
	/// When true, time-up does not end play at once. The player keeps playing until its life point
	/// changes, and only then is the game-over result shown.
	/// </summary>
	public bool timeUp_WaitDeath=true;

	PlayerDeathDetecter playerDeathDetecter=new PlayerDeathDetecter();

	Test2_TimeAttackUI timeAttackUI;
	
	bool clearDone;

	ClearControl clearControl=new ClearControl();

	Test2_ActionGameSystem actionGameSystem;

	bool endDone;
	float endResTime;

	public float gameOverDistTime=5;
	public float gameOverClickStart=2;
	bool pauseNow;

	public bool clearAfter;

	public bool startFadeOn=true;

	bool clearAfterDone;


	[System.Serializable]
	public class Data
	{
		public float limit = 180;
		public float platinum = 50;
		public float gold = 40;
		public float bronze = 30;
	}

	/// <summary>
	/// Wraps the static timer: it advances the timer while started and not stopped, answers time-up
	/// questions, and formats remaining and passed time as digit text.
	/// </summary>
	[System.Serializable]
	public class RestTimeControl
	{
		bool isEnd;
		bool isStarted;
		bool isStoppded;
		public float sceneChangeTime = 5;
		/// <summary>
		/// Holds the Time.time of the first UpdateTimeup call; -1 means it has not been stamped
		/// yet.
		/// </summary>
		float endTimeStamp = -1;



		public bool IsTimeUp()
		{
			return GetRestTime() <= 0;
		}

		/// <summary>
		/// True while less than 15 seconds remain.
		/// </summary>
		public bool IsLast5Sec()
		{
			return GetRestTime() < 15;
		}

		public bool IsEnd()
		{
			return isEnd;
		}

		public void Stop()
		{
			isStoppded = true;
		}

		public void Start()
		{
			isStarted = true;
			isStoppded = false;
		}

		/// <summary>
		/// Called each frame while time is up. The first call stamps the time, and once more than
		/// sceneChangeTime seconds have passed since then, IsEnd turns true.
		/// </summary>
		public void UpdateTimeup()
		{
			if(endTimeStamp < 0) endTimeStamp = Time.time;
			if(Time.time - endTimeStamp > sceneChangeTime)
				isEnd = true;
		}

		public float GetPassedTime()
		{
			return s_passedTime;
		}

		/// <summary>
		/// Never negative: with a limit of 180 and 190 passed, it returns 0, which is what IsTimeUp
		/// tests for.
		/// </summary>
		public float GetRestTime()
		{
			return Mathf.Max(0,s_timeLimit - GetPassedTime());
		}

		/// <summary>
		/// If time has already run past the limit, the new limit becomes passed time plus value, so
		/// exactly value seconds remain: limit 100, passed 110, add 20 gives a limit of 130 and 20
		/// seconds left. Otherwise value is simply added: limit 100, passed 90, add 20 leaves 30.
		/// </summary>
		public void AddTime(float value)
		{
			if(s_timeLimit < s_passedTime)
				s_timeLimit = s_passedTime + value;
			else s_timeLimit += value;
		}

		/// <summary>
		/// Passed time and stageTime advance by the frame's delta only while started and not
		/// stopped. Update calls Start or Stop just before this, based on timeStop.
		/// </summary>
		public void SetRestTime()
		{
			if(isStarted && ! isStoppded)
			{
				s_passedTime += Time.deltaTime;
				stageTime += Time.deltaTime;
			}

			float rest = GetRestTime();
			Test2_TimeConverter tc = new Test2_TimeConverter(rest);
			int min = tc.Minute;
			int sec = tc.Second;
			int mil = tc.MilliSecond_P100;
		}

		public string GetLast5secText()
		{
			Test2_TimeConverter tc=new Test2_TimeConverter(GetRestTime());
			// Seconds plus hundredths are rounded up and one digit is kept, so 4.25 seconds left
			// shows as "5". Minutes are not included.
			int sec=(int)Mathf.Ceil(tc.Second + tc.MilliSecond_P100/100f);

			return ToDigits(sec,1);
		}

		public string GetRestTimeText()
		{
			Test2_TimeConverter tc=new Test2_TimeConverter(GetRestTime());
			return ToDigits(tc.Minute,2)+":"+ToDigits(tc.Second,2);
		}

		public string GetRestTimeMillisecText()
		{
			Test2_TimeConverter tc=new Test2_TimeConverter(GetRestTime());
			return ToDigits(tc.MilliSecond_P100,2);
		}

		public string GetPassedTimeText()
		{
			Test2_TimeConverter tc=new Test2_TimeConverter(GetPassedTime());
			return ToDigits(tc.Minute,2)+":"+ToDigits(tc.Second,2);
		}

		public string GetPassedTimeMillisecText()
		{
			Test2_TimeConverter tc=new Test2_TimeConverter(GetPassedTime());
			return ToDigits(tc.MilliSecond_P100,2);
		}

		/// <summary>
		/// Builds the text from the lowest digits upward with zero padding: ToDigits(7,2) gives
		/// "07" and ToDigits(123,2) gives "23".
		/// </summary>
		string ToDigits(int value,int digit)
		{
			string result=string.Empty;

			for(int i=0;i<digit;i++)
			{
				result=(value%10) + result;
				value/=10;
			}

			return result;
		}

	}

	/// <summary>
	/// Holds a single flag set by SetClearStage. Both queries return it, and nothing in this class
	/// lowers it.
	/// </summary>
	[System.Serializable]
	public class ClearControl
	{
		bool cleard;

		public bool CanStartClearAnimation()
		{
			return cleard;
		}

		public void SetClearStage()
		{
			cleard=true;
		}

		public bool IsClear()
		{
			return cleard;
		}
	}

	/// <summary>
	/// Detects the end of last play after time-up. Set snapshots the player's life point, and
	/// IsDead reports true once the life point differs from that snapshot, in either direction.
	/// </summary>
	[System.Serializable]
	public class PlayerDeathDetecter
	{
		bool isSetted;
		int lifeMemo=-1;
		bool isDead;
		float endWaitTime;

		public void Set(Test2_PlayerMain playerMain)
		{
			lifeMemo=playerMain.lifePoint;
			isSetted=true;
		}

		public bool IsDead(Test2_PlayerMain playerMain)
		{
			Update(playerMain);
			return isDead;
		}

		void Update(Test2_PlayerMain playerMain)
		{
			// The |= latches the flag, so it stays true even if the life point later returns to
			// the snapshot value.
			isDead |= lifeMemo!=playerMain.lifePoint;
		}

		public bool IsSetted()
		{
			return isSetted;
		}

	}

	void Start()
	{
		// Both lookups go by object name, so the scene needs objects named TimeAttackUI and
		// ActionGameSystem that carry these components.
		timeAttackUI = GameObject.Find("TimeAttackUI").GetComponent<Test2_TimeAttackUI>();
		timeAttackUI.SetValues(timeAttackData);

		timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.ACTION);

		actionGameSystem=GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();

		// Marks this stage number as opened in the save data every time the scene starts.
		Test2_SaveControl.SetBool("StageOpen"+actionGameSystem.stageNumber,true);

		if(stageTimeReset)
			stageTime=0;

		// timeReset starts a fresh run: passed time is zeroed, the limit comes from
		// timeLimitSetting, and saved stage times are cleared.
		if(timeReset)
			SetStaticSetting();

		// Retry reloads memo_sceneName. With timeReset the current scene becomes the retry target;
		// otherwise the name is filled only when empty, so a run that carries its time over keeps
		// the scene where it began.
		if (timeReset) {
						memo_sceneName = Application.loadedLevelName;
		}
		if (!timeReset && memo_sceneName == string.Empty) {
						memo_sceneName = Application.loadedLevelName;
				}

		// If no timer value has been written since the last OffSetflg, the timer is reinitialized.
		// OffSetflg then lowers the flag that the setters just raised, so it rises again only once
		// Update advances the time, and a scene loaded after that keeps the carried time.
		if(! IsSetted())
		{
			SetStaticSetting();
			OffSetflg();
		}

		// Practice mode gets an effectively endless limit; SetUIRestTime shows passed time there
		// instead of remaining time.
		if(actionGameSystem.IsPracticeMode())
			s_timeLimit=1000000000f;


		// Freezes the timer and the player while the opening circle effect plays;
		// StartTransitionEnd restores the remembered values when the effect finishes.
		if (startFadeOn) {
			MemoTransitionPrev ();

			Test2_SceneChangeEffecter.LoadCircleEffecterOpen (StartTransitionEnd);
				}
	}

	bool memoTimeStop;
	bool memoCanControl;
		/// <summary>
		/// Must run before StartTransitionEnd, which writes back whatever was remembered here.
		/// </summary>
		void MemoTransitionPrev()
	{
		memoTimeStop=timeStop;
		memoCanControl=playerMain.canControl;
				timeStop = true;
				playerMain.canControl = false;
		}

		void StartTransitionEnd()
	{
		playerMain.canControl=memoCanControl;
		timeStop=memoTimeStop;
				}

		/// <summary>
		/// Writes through the static setters, which raises the set flag.
		/// </summary>
		void SetStaticSetting()
	{
		s_passedTime=0;
		s_timeLimit=timeLimitSetting.limit;
		Test2_SaveControl.ResetStageTimes();
	}

	/// <summary>
	/// Static, so the retry target survives scene loads.
	/// </summary>
	static string memo_sceneName=string.Empty;

	/// <summary>
	/// Writes the backing field directly, so the set flag keeps its value. The player is frozen
	/// through MemoTransitionPrev before the scene reloads.
	/// </summary>
	public void Retry()
	{
		_passedTime=0;
		stageTime=0;
		MemoTransitionPrev();
		Application.LoadLevel(memo_sceneName);
	}

	public void Pause()
	{
		pauseNow=true;
		// Sets a tiny positive time scale rather than zero, stops the player's own update and
		// releases the cursor limit; UnsetPause reverses all three.
		Time.timeScale=0.0000001f;

		playerMain.updateStop=true;
		mouseCursorLimit.SetLimit(false,false);
	}

	public void UnsetPause()
	{
		pauseNow=false;
		Time.timeScale=1;

		playerMain.updateStop=false;
		mouseCursorLimit.SetLimit(true,false);
	}

	public bool IsPauseNow()
	{
		return pauseNow;
	}

	void Update()
	{
		// The timer runs only while timeStop is false; SetRestTime then advances it by this frame.
		if(! timeStop)
			restTimeControl.Start();
		if(timeStop)
			restTimeControl.Stop();

		restTimeControl.SetRestTime();

		bool isClear=clearControl.IsClear();

		// Once the stage is cleared, time-up is never reported, even if the limit has run out.
		bool isTimeUp = !isClear && restTimeControl.IsTimeUp();

		bool isRestTime = !isClear && !isTimeUp;

		bool isLastPlay=false;

		// Without death waiting, time-up shows TIME_UP mode and leaves through LoadTitle after
		// sceneChangeTime seconds.
		if(!isClear && !timeUp_WaitDeath && isTimeUp)
		{
			timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.TIME_UP);
			restTimeControl.UpdateTimeup();
			if(restTimeControl.IsEnd())
				LoadTitle();
		}

		if(!isClear && timeUp_WaitDeath)
		{
			// With death waiting, the life point is snapshotted once on the first time-up frame.
			// LAST_PLAY is then requested and the share image is set to a time-up result on each
			// frame until the run ends.
			if(isTimeUp && !endDone)
			{
				restTimeControl.UpdateTimeup();
				if(!playerDeathDetecter.IsSetted())
					playerDeathDetecter.Set(playerMain);

				isLastPlay=true;
				if(actionGameSystem.IsNormalStage())
					{
						Test2_TwitterShareImageUI.SetNormalTimeUp(actionGameSystem.stageName,actionGameSystem.stageNumber,actionGameSystem.GetShinchoku());
					}
				else {
					Test2_TwitterShareImageUI.SetPracticeTimeUp(actionGameSystem.stageName,actionGameSystem.GetShinchoku());
				}
			}

			// The first change of life point after time-up ends the run exactly once, guarded by
			// endDone.
			bool isDead=isTimeUp && playerDeathDetecter.IsDead(playerMain);

			if(isDead&& !endDone)
			{
				endDone=true;
				isLastPlay=false;
				Test2_ActionGameSystem sys=actionGameSystem;
				timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.TIME_UP);
				// Progress is capped so that a game over never reports full completion; a value of
				// 1.0 is logged and shown as 0.99.
				float shinchoku=Mathf.Min(0.99f,sys.GetShinchoku());
				timeAttackUI.SetGameOverPar(shinchoku);

				// The game-over log entry uses the carried passed time, while the clear entry
				// below uses stageTime.
				Test2_PlayerLogManager.AddClearData(Test2_NameInput.PlayerName,sys.GetStageCode(),shinchoku,restTimeControl.GetPassedTime(),sys.player.GetLastHitGround());

				endResTime=gameOverDistTime;
			}
		}

		// While running and paused, the pause screen gets UnsetPause as its callback. Otherwise
		// the action UI is shown, and it switches to ACTION_5SEC while less than 15 seconds
		// remain.
		if(isRestTime)
		{
			if(pauseNow)
				timeAttackUI.SetPause(UnsetPause);
			if(! pauseNow)
			{
				timeAttackUI.SetMode( Test2_TimeAttackUI.Mode.ACTION);
				SetUIRestTime();
				bool isLast5=restTimeControl.IsLast5Sec() && ! restTimeControl.IsTimeUp();
				if(isLast5)
				{
					timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.ACTION_5SEC);
				}
			}
		}
		if(isLastPlay)
		{
			if(pauseNow)
				timeAttackUI.SetPause(UnsetPause);
			if(! pauseNow)
			{
				timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.LAST_PLAY);
			}

		}
		// The clear result is shown until CloseClearStage sets clearAfter, and the body guarded by
		// clearDone runs only once.
		if(isClear && !clearAfter)
		{
			SetUIRestTime();
			if(pauseNow)
				timeAttackUI.SetPause(UnsetPause);
			if(! pauseNow)
			{
				timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.CLEAR_RESULT);
				if(! clearDone)
				{	// clear done
					Test2_ActionGameSystem sys=actionGameSystem;
					float passedTime=restTimeControl.GetPassedTime();
					float shinchoku=1f;
					string rank="C";
					Test2_TimeConverter tc=new Test2_TimeConverter(passedTime);
					timeAttackUI.ClearTime.text=string.Empty+tc.GetMinuteText()+":"+tc.GetSecondText();
					timeAttackUI.ClearTimeMilli.text=string.Empty+tc.GetMilliSecondText();
					Test2_TimeConverter tc2=new Test2_TimeConverter(stageTime);
					timeAttackUI.StageTime.text=string.Empty+tc2.GetMinuteText()+":"+tc2.GetSecondText();
					timeAttackUI.StageTimeMilli.text=string.Empty+tc2.GetMilliSecondText();

					bool enablePractice=actionGameSystem.stageMode == Test2_ActionGameSystem.StageMode.Practice;

					timeAttackUI.practiceText.text=enablePractice? actionGameSystem.GetStageCode():string.Empty;

					clearDone=true;
					Test2_PlayerLogManager.AddClearData(Test2_NameInput.PlayerName,sys.GetStageCode(),shinchoku,stageTime,sys.player.GetLastHitGround());
					Test2_PlayerLogManager.Save();

					// Each threshold that stageTime beats overrides the rank set before it, so the
					// last passing test wins. With bronze 60, gold 45, platinum 30 and a time of
					// 40, B and then A are set, and A stays.
					if(timeLimitSetting.bronze > stageTime)
						rank="B";
					if(timeLimitSetting.gold > stageTime)
						rank="A";
					if(timeLimitSetting.platinum > stageTime)
						rank="S";
					timeAttackUI.clearRankS.SetActive(rank == "S");
					timeAttackUI.clearRankA.SetActive(rank == "A");
					timeAttackUI.clearRankB.SetActive(rank == "B");
					// The C marker is never activated here, and the rank explanation appears only
					// for S, A or B.
					timeAttackUI.clearRankC.SetActive(false);

					timeAttackUI.rankExp.SetActive(rank!="C");

					string[] rankingText=new string[timeAttackUI.rankingText.Length];

					// Sorted clear data for this stage code; the first rankingText.Length entries
					// fill the ranking, and slots beyond the list stay null.
					List<Test2_PlayerLogManager.ClearData> clearDats=Test2_PlayerLogManager.GetSortedClearDat(sys.GetStageCode(),true);

					for(int i=0;i<Mathf.Min(clearDats.Count,rankingText.Length);i++)
					{
						Test2_TimeConverter conv=new Test2_TimeConverter(clearDats[i].time);

						rankingText[i]=conv.GetAllText();	
					}

					timeAttackUI.SetRankingText(rankingText);

					// NEW RECORD becomes visible only when the top sorted entry equals this run's
					// time, which was added to the log just above.
					float newCheck=clearDats[0].time == stageTime? 1:0;
					Color color=timeAttackUI.NewRecord.color;

					color.a=newCheck;

					timeAttackUI.NewRecord.color=color;

					Test2_SaveControl.SetStageTimeRank(actionGameSystem.stageNumber,stageTime,rank);

					List<int> validIndex=new List<int>();
					List<string> validStageTimeText=new List<string>();

					// Collects the saved stage times for indices 0 to 9, skipping any index
					// without one, to list them on the result screen.
					for(int i=0;i<10;i++)
					{
						if(Test2_SaveControl.HasStageTime(i))
						{
							validIndex.Add(i);
							Test2_TimeConverter conv=new Test2_TimeConverter(Test2_SaveControl.GetStageTime(i));
							validStageTimeText.Add(conv.GetAllText());
						}

					}

					timeAttackUI.SetStageTime(validIndex,validStageTimeText);


					if(actionGameSystem.IsNormalStage())
					{
						Test2_TwitterShareImageUI.SetNormalClear(actionGameSystem.stageName,actionGameSystem.stageNumber,stageTime,rank);
					}
					else {
						Test2_TwitterShareImageUI.SetPracticeClear(actionGameSystem.stageName,stageTime,rank);
					}


					// Sets the save key: practice mode uses the stage code and normal stages use
					// the stage number as text, with normal taking precedence if both apply;
					// otherwise the key stays empty.
					string stageCode=string.Empty;
					if(actionGameSystem.IsPracticeMode())
						stageCode=actionGameSystem.GetStageCode();
					if(actionGameSystem.IsNormalStage())
						stageCode=string.Empty+actionGameSystem.stageNumber;

					Test2_SaveControl.SetStageClear(stageCode);
					Test2_SaveControl.SetStageClearTime(stageCode,stageTime);
					Test2_SaveControl.SetStageClearRank(stageCode,rank);

				}//clearDone
			}
		}

		// After CloseClearStage, keeps the time text updated and switches to CLEAR_AFTER only
		// once.
		if(clearAfter)
		{
			SetUIRestTime();
			if(pauseNow)
				timeAttackUI.SetPause(UnsetPause);
			if(! pauseNow && ! clearAfterDone)
			{
				clearAfterDone=true;
				timeAttackUI.SetMode(Test2_TimeAttackUI.Mode.CLEAR_AFTER);
				
			}
		}

	}

	/// <summary>
	/// Practice mode shows passed time; every other mode shows remaining time.
	/// </summary>
	void SetUIRestTime()
	{
		bool isPractice=actionGameSystem.IsPracticeMode();

		timeAttackUI.RestTime.text=isPractice ? restTimeControl.GetPassedTimeText(): restTimeControl.GetRestTimeText();
		timeAttackUI.RestTimeMilliSec.text=isPractice ? restTimeControl.GetPassedTimeMillisecText() :restTimeControl.GetRestTimeMillisecText();

	}


	public bool IsEnd()
	{
		return endDone;
	}

	/// <summary>
	/// An empty title scene name reloads the current scene instead.
	/// </summary>
	void LoadTitle()
	{
		if(titleSceneName != string.Empty)
			Application.LoadLevel(titleSceneName);
		else
			Application.LoadLevel(Application.loadedLevelName);
	}

	public void AddTime(float value)
	{
		restTimeControl.AddTime(value);
	}

	public bool CanStartClearAnimation()
	{
		return clearControl.CanStartClearAnimation();
	}

	/// <summary>
	/// Always stops the timer. Only when doClearAction is true is the clear recorded, isYorokobi
	/// set and control removed.
	/// </summary>
	public void SetClearStage(bool doClearAction)
	{
		timeStop=true;

		if(doClearAction)
		{
			clearControl.SetClearStage();
			playerMain.isYorokobi=true;
			playerMain.canControl=false;
		}
	}

	/// <summary>
	/// Hands control back and raises clearAfter, which moves Update from the clear-result branch to
	/// the after-clear branch.
	/// </summary>
	public void CloseClearStage()
	{
		playerMain.isYorokobi=false;
		playerMain.canControl=true;

		clearAfter=true;
	}
}

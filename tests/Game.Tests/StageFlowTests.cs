/*
 * Plays stage flow on the stage StageScene builds, adding each test's own areas, UI pieces or
 * debug keys before driving frames, mouse and keys through Host. The tests count on 60 frames per
 * second and an opening of about 61 frames. Positions along the course map to progress: x 17 is a
 * quarter, x 34 is half, and putting the player at x 68 clears the stage. Scene loads go through
 * Host.SceneLoader, which builds the next scene, while Host.LoadedLevels and Host.Played record
 * what was loaded and which clips played.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static TestScene;
using Mode = Test2_TimeAttackUI.Mode;
using Limits = Test2_TimeAttackCSVLoader.Data;

// Stage flow jobs, on the stage that examples/Stage builds (StageScene), with the job's objects added to it.
public class StageFlowTests
{
	public StageFlowTests() { Host.Reset(); }

	[Fact]
	public void J22_TimeLimit()
	{
		Stage s = StageScene.Build();
		// With a 20 s limit, the opening holds the count at 00:20. About 1.5 s of play then leaves
		// about 18.5 s, which the UI shows as 00:18, whole seconds only.
		s.timeAttackControl.timeLimitSetting = new Limits(20, 15, 10, 5);
		// The time-stop area is placed at x 14, where Put later sets the player.
		GameObject stop = Area("TimeStopArea", 14, 1, 2, 2);
		stop.AddComponent<Test2_HitManager>();
		stop.AddComponent<Test2_TimeStopArea>();
		stop.SetActive(true);
		Test2_TimeAttackUI ui = s.timeAttackUI;
		Host.Mouse(Centre);
		Host.Frames(60);
		Assert.Equal("00:20", ui.RestTime.text);		// the opening transition holds the count
		Host.Frames(90);
		Assert.Equal(Mode.ACTION, ui.GetMode());
		Assert.Equal("00:18", ui.RestTime.text);

		Put(s, 14);									// in the time-stop area the count holds
		Host.Frames(2);
		// Both the seconds and the milliseconds texts are compared, so even a sub-second change in
		// the count would fail the check.
		string held = ui.RestTime.text + ui.RestTimeMilliSec.text;
		Host.Frames(60);
		Assert.Equal(held, ui.RestTime.text + ui.RestTimeMilliSec.text);
		Put(s, 2);
		// Back outside the area the count runs again, and four more seconds bring the rest down to
		// about 14.5 s.
		Host.Frames(60 * 4);
		Assert.Equal(Mode.ACTION_5SEC, ui.GetMode());	// under 15 seconds
		Assert.True(ui.ActionRestTimeParent.activeSelf);

		// Fifteen more seconds take the count past zero. The player is alive, so the stage goes to
		// LAST_PLAY instead of ending.
		Host.Frames(60 * 15);
		Assert.Equal(Mode.LAST_PLAY, ui.GetMode());	// time is up, but the player still plays
		Assert.True(ui.LastPlayParent.activeSelf);
		Put(s, 34, -15);								// halfway, into the pit: the player dies
		// The death during LAST_PLAY turns the mode into TIME_UP, and the progress reported is 34
		// of the 68 to the goal, shown as 50%.
		Host.Frames(120);
		Assert.Equal(Mode.TIME_UP, ui.GetMode());
		Assert.True(ui.TimeUpParent.activeSelf);
		Assert.Equal(0.5f, s.system.GetShinchoku(), 2);	// how far along the progress line, not the fall's depth
		Assert.Equal("50%", ui.timeUpParText.text);
		Assert.Contains(ui.timeUpClip, Host.Played);
	}

	[Fact]
	public void J23_StageClearAndResults()
	{
		// Emptying the play log makes this clear the only one, so it is the new record and the
		// single ranking entry.
		Test2_PlayerLogManager.DeleteAll();
		Stage s = Play(61);
		Host.Frames(90);
		// After 90 frames, about 1.5 s of play, the player is put on the goal.
		Put(s, 68);
		Host.Frames(3);

		Test2_TimeAttackUI ui = s.timeAttackUI;
		Assert.Equal(Mode.CLEAR_RESULT, ui.GetMode());
		Assert.True(ui.ClearResultParent.activeSelf);
		Assert.False(s.player.canControl);
		Assert.Equal("00:01", ui.ClearTime.text);
		Assert.True(ui.clearRankS.activeSelf);			// 1.5 s is under the platinum time
		Assert.False(ui.clearRankA.activeSelf);
		Assert.True(ui.rankExp.activeSelf);
		Assert.True(ui.rankingParent[0].activeSelf);
		Assert.False(ui.rankingParent[1].activeSelf);
		Assert.Equal(ui.ClearTime.text + "'" + ui.ClearTimeMilli.text, ui.rankingText[0].text);
		Assert.Equal(1f, ui.NewRecord.color.a);		// the only clear is a new record

		// The static stage time is the measured clear time. It must equal what was saved for stage
		// number 1 and for stage code "1", and the saved log must hold no deaths and one clear.
		float time = Test2_TimeAttackControl.stageTime;
		Assert.InRange(time, 1.4f, 1.6f);
		Assert.Equal(time, Test2_SaveControl.GetStageTime(1));
		Assert.Equal("S", Test2_SaveControl.GetStageRank(1));
		Assert.True(Test2_SaveControl.IsStageClear("1"));
		Assert.Equal(time, Test2_SaveControl.GetStageClearTime("1"));
		Assert.True(Test2_SaveControl.GetStageClearRank("1", "S"));
		Assert.StartsWith("DeathData,0|ClearData,1|", Test2_SaveControl.GetStr("PlayerLogManager"));
		Assert.Contains(ui.stageClearClip, Host.Played);
	}

	[Fact]
	public void J24_Pause()
	{
		Stage s = Play(61);
		// The pause bar runs from par0 at x 0 to par100 at x 100, so 25% progress puts parFace at
		// x 25.
		Test2_PauseOpen open = s.player.gameObject.AddComponent<Test2_PauseOpen>();
		Test2_PauseUIControl pauseUI = s.timeAttackUI.PauseParent.AddComponent<Test2_PauseUIControl>();
		pauseUI.par0 = Ui<Image>("Par0", pauseUI.transform).rectTransform;
		pauseUI.par100 = Ui<Image>("Par100", pauseUI.transform).rectTransform;
		pauseUI.par100.anchoredPosition = new Vector2(100, 0);
		pauseUI.parFace = Ui<Image>("ParFace", pauseUI.transform).rectTransform;
		pauseUI.parText = Ui<Text>("ParText", pauseUI.transform);
		Put(s, 17);										// a quarter of the way
		Host.Frames(5);

		Press(KeyCode.Escape, 2);
		Test2_TimeAttackUI ui = s.timeAttackUI;
		Assert.Equal(Mode.PAUSE, ui.GetMode());
		Assert.True(ui.PauseParent.activeSelf);
		// While the game is paused the time scale is near zero, so neither the player nor the
		// count moves during the 60 frames checked below.
		Assert.True(Time.timeScale < 0.001f);
		Assert.Contains(ui.pauseOpenClip, Host.Played);
		Host.Mouse(Vector3.zero);						// the mouse far left would walk the player
		Vector3 at = s.player.transform.position;
		string rest = ui.RestTime.text + ui.RestTimeMilliSec.text;
		Host.Frames(60);
		Assert.Equal(at, s.player.transform.position);
		Assert.Equal(rest, ui.RestTime.text + ui.RestTimeMilliSec.text);
		Assert.Equal("25%", pauseUI.parText.text);
		Assert.Equal(25f, pauseUI.parFace.anchoredPosition.x, 1);

		ui.UnsetPause_FunctionCall();					// the pause screen's continue button
		Host.Frames(30);
		Assert.Equal(Mode.ACTION, ui.GetMode());
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains(ui.pauseCloseClip, Host.Played);
		// After resuming, the mouse still at the far left walks the player more than one unit left
		// of where it paused.
		Assert.True(s.player.transform.position.x < at.x - 1);
	}

	/// <summary>
	/// Builds an active UI object with the RectTransform and CanvasRenderer that Unity UI graphics
	/// such as Image and Text use. J39 reads the logo's alpha from that CanvasRenderer.
	/// </summary>
	static T Ui<T>(string name, Transform parent) where T : Component
	{
		GameObject go = Host.Object(name, parent);
		go.AddComponent<RectTransform>();
		go.AddComponent<CanvasRenderer>();
		T c = go.AddComponent<T>();
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void J25_SceneMoves()
	{
		// The loaded scene has a start point at x 60 whose key "B" matches the move area's
		// loadKey, so the new player is expected there.
		Stage next = null;
		Host.SceneLoader = name => {
			next = StageScene.Build();
			GameObject start = Host.Object("SceneStartPoint");
			start.transform.position = new Vector3(60, 0.7f, 0);
			start.AddComponent<Test2_SceneStartPoint>().loadKey = "B";
			start.SetActive(true);
		};
		Stage s = Play(61);
		GameObject move = Area("SceneMoveArea", 14, 1, 2, 2);
		move.AddComponent<Test2_HitManager>();
		Test2_SceneMoveArea area = move.AddComponent<Test2_SceneMoveArea>();
		area.hitManager = move.GetComponent<Test2_HitManager>();
		area.sceneName = "Stage2";
		area.loadKey = "B";
		move.SetActive(true);
		Put(s, 14);
		Host.Frames(30);
		Assert.Empty(Host.LoadedLevels);				// the closing circle plays first
		Host.Frames(40);
		// The load happens between 30 and 70 frames after the player enters the area, and only
		// once.
		Assert.Equal(new[] { "Stage2" }, Host.LoadedLevels);
		Assert.Equal("Stage2", Application.loadedLevelName);
		Host.Frames(2);
		// Unity's overloaded == makes a destroyed object compare equal to null, while the C#
		// reference in s is still set, so Assert.Null would not see the destruction.
		Assert.True(s.player == null);					// the old scene is gone
		Assert.Equal(60f, next.player.transform.position.x, 1);	// placed at the start point of its key
	}

	// The editor's debug keys, held past their time (1 s): clear the stage, take the move area, load a scene.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void J25_SceneMoves_EditorKeys(bool editor)
	{
		// Host.Editor decides whether the debug keys act. Outside the editor, every press below is
		// expected to change nothing.
		Host.Editor = editor;
		// Only the Stage3 load builds a new move key, so the last press can load Stage2 from
		// inside Stage3.
		Host.SceneLoader = name => { if (name == "Stage3") MoveKey(Obj("DebugKeys", 0, 0)).gameObject.SetActive(true); };
		Stage s = Play(61);
		GameObject keys = Obj("DebugKeys", 0, 0);
		MoveKey(keys);
		keys.AddComponent<Test2_KeyStageClear>().keycode = KeyCode.RightControl;
		Test2_KeyStageClear load = keys.AddComponent<Test2_KeyStageClear>();
		load.keycode = KeyCode.LeftControl;
		load.mode = Test2_KeyStageClear.Mode.Load;
		// The player cannot reach this area, so only the Load-mode key can start its scene load.
		GameObject move = Area("SceneMoveArea", 50, 30, 2, 2);		// out of the player's reach
		Test2_SceneMoveArea area = move.AddComponent<Test2_SceneMoveArea>();
		area.hitManager = move.AddComponent<Test2_HitManager>();
		area.sceneName = "Stage3";
		move.SetActive(true);
		keys.SetActive(true);
		Host.Frames(2);

		// Fifty frames is under the one-second hold, so nothing loads.
		Press(KeyCode.L, 50);								// let go before its time
		Host.Frames(120);
		Assert.Empty(Host.LoadedLevels);
		// Seventy frames passes the hold. RightControl clears the stage in the editor, LeftControl
		// in Load mode loads the move area's Stage3, and L held in Stage3 loads Stage2, giving the
		// expected order Stage3, then Stage2.
		Press(KeyCode.RightControl, 70);
		Assert.Equal(editor ? Mode.CLEAR_RESULT : Mode.ACTION, s.timeAttackUI.GetMode());
		Press(KeyCode.LeftControl, 70);
		Host.Frames(60);
		Press(KeyCode.L, 300);								// in the next scene, held on
		Host.Frames(60);
		Assert.Equal(editor ? new[] { "Stage3", "Stage2" } : new string[0], Host.LoadedLevels);
	}

	/// <summary>
	/// Adds a move to Stage2 on the L key to the given object. The caller activates it.
	/// </summary>
	static Test2_MoveScene MoveKey(GameObject go)
	{
		Test2_MoveScene key = go.AddComponent<Test2_MoveScene>();
		key.keycode = KeyCode.L;
		key.sceneName = "Stage2";
		return key;
	}

	[Fact]
	public void J33_Camera()
	{
		Stage s = StageScene.Build();
		Test2_CameraSizeChanger sizer = s.camera.gameObject.AddComponent<Test2_CameraSizeChanger>();
		s.camera.gameObject.AddComponent<Test2_CameraToPlayerParam>();
		// With zoomScale 2, the size is expected to go from the default range 5.5 to 6 up to 10.5
		// to 11 within 60 frames.
		GameObject zone = Area("ZoomOutArea", 20, 3, 6, 8);
		zone.AddComponent<Test2_HitManager>();
		Test2_ZoomOutArea zoom = zone.AddComponent<Test2_ZoomOutArea>();
		zoom.hitManager = zone.GetComponent<Test2_HitManager>();
		zoom.zoomScale = 2;
		zoom.sizeChangeSpeedScale = 50;
		zone.SetActive(true);
		Host.Mouse(Centre);
		Host.Frames(61);
		float size = s.camera.orthographicSize;
		Assert.InRange(size, 5.5f, 6f);

		Put(s, 20);										// the camera follows the player into the zoom-out area
		Host.Frames(60);
		Assert.Equal(20f, s.camera.transform.position.x, 0);
		// The camera's z stays at minus five times its orthographic size, so a size near 11 puts
		// it near z -55.
		Assert.Equal(-s.camera.orthographicSize * 5, s.camera.transform.position.z, 3);
		Assert.InRange(s.camera.orthographicSize, 10.5f, 11f);	// toward twice the default minimum size
		Vector2 centre = s.player.GetComponent<SmartPhoneAcceleration>().slopeGetter.mouseCenter;
		Vector3 onScreen = s.camera.WorldToScreenPoint(s.player.transform.position);
		// mouseCenter is a screen fraction: the player's screen x divided by the screen width.
		Assert.Equal(onScreen.x / Screen.width, centre.x, 3);	// the walk pad is centred on the player

		Put(s, 4);
		Host.Frames(60);
		// Leaving the area sets sizeScaling back to 1. Sixty frames later the size has only fallen
		// to between 10 and 10.95, while the camera is back over x 4.
		Assert.Equal(1f, sizer.sizeScaling);
		Assert.InRange(s.camera.orthographicSize, 10f, 10.95f);	// back down at the normal speed
		Assert.InRange(s.camera.transform.position.x, 3.5f, 4.5f);
	}

	[Fact]
	public void J35_Wind()
	{
		Stage s = StageScene.Build();
		// The area covers x 14, where the player is put, and its power (0, 300) points straight
		// up.
		GameObject wind = Area("WindTimerArea", 14, 3, 4, 8);
		wind.AddComponent<Test2_HitManager>();
		wind.AddComponent<AudioSource>().clip = new AudioClip("wind", 1);
		Test2_WindTimerArea timer = wind.AddComponent<Test2_WindTimerArea>();
		timer.power = new Vector2(0, 300);				// on each of the player's colliders in the wind
		// Counting frames since the stage was built: 81 frames, about 1.35 s, is before startTime
		// 1.5. At 111 frames, about 1.85 s, the wind blows. At 231 frames, about 3.85 s, the time
		// is past startTime plus onTime, 3.5 s.
		timer.startTime = 1.5f;
		timer.onTime = 2;
		timer.airMode = true;
		wind.SetActive(true);
		Host.Mouse(Centre);
		Host.Frames(61);
		Put(s, 14);
		Host.Frames(20);
		GameObject mark = s.actionGameUI.windUI.gameObject;
		Assert.False(mark.activeSelf);					// the wind has not started
		// The player is flagged as in the wind before it starts blowing. Only the mark waits for
		// startTime.
		Assert.True(s.player.IsWind);

		Host.Frames(30);
		Assert.True(mark.activeSelf);
		Assert.Equal(90f, mark.transform.eulerAngles.z, 1);	// turned to the upward wind
		Assert.True(s.player.transform.position.y > 1.5f);	// blown up
		Assert.Contains(wind.GetComponent<AudioSource>().clip, Host.Played);

		Host.Frames(120);								// the wind stops
		Assert.False(mark.activeSelf);
	}

	[Fact]
	public void J38_SlowMotion()
	{
		Stage s = StageScene.Build();
		GameObject dial = Host.Object("SlowTimerUI");
		// The tick clip sits on the dial's first AudioSource, and the bell has a separate source.
		dial.AddComponent<AudioSource>().clip = new AudioClip("tick", 0.2f);
		Test2_SlowTimerUI timerUI = dial.AddComponent<Test2_SlowTimerUI>();
		timerUI.ImageParent = Host.Object("Dial", dial.transform);
		timerUI.ChoshinObject = Host.Object("Needle", timerUI.ImageParent.transform);
		timerUI.audioSourceBell = dial.AddComponent<AudioSource>();
		timerUI.bellSound = new AudioClip("bell", 0.5f);
		dial.SetActive(true);
		s.camera.gameObject.AddComponent<ColorCorrectionCurves>();
		Test2_ColorCollectionControl colour = s.camera.gameObject.AddComponent<Test2_ColorCollectionControl>();
		GameObject fan = Host.Object("Fan");
		fan.AddComponent<Test2_AutoRotation3D>().rotateSpeed = new Vector3(0, 0, 60);
		fan.SetActive(true);
		Host.Frames(2);
		Assert.False(s.camera.GetComponent<ColorCorrectionCurves>().enabled);

		try {
			Test2_TimeControl.SetTimeScale(0.5f);		// slow motion for 2 seconds, as a slow item starts it
			Test2_SlowTimerUI.OnImage(2);
			colour.SetSlowColor();
			float angle = fan.transform.eulerAngles.z;
			Host.Frames(30);
			// Thirty frames are 0.5 s of real time but 0.25 s of game time at scale 0.5, so a fan
			// turning 60 degrees per second advances 15 degrees.
			Assert.Equal(angle + 15, fan.transform.eulerAngles.z, 1);	// half speed
			Assert.True(timerUI.ImageParent.activeSelf);
			Assert.True(s.camera.GetComponent<ColorCorrectionCurves>().enabled);
			Assert.Equal(270f, timerUI.ChoshinObject.transform.localEulerAngles.z, 0);	// a quarter gone
			Assert.Contains(dial.GetComponent<AudioSource>().clip, Host.Played);
			Host.Frames(60);
			Assert.Single(Host.Played, timerUI.bellSound);	// past half
			Host.Frames(30);
			Assert.Equal(2, Host.Played.Count(c => c == timerUI.bellSound));	// past three quarters
		} finally {
			Test2_TimeControl.SetTimeScale(1);
			Test2_SlowTimerUI.OffImage();
			colour.SetDefault();
		}
		Assert.False(timerUI.ImageParent.activeSelf);
		Assert.False(s.camera.GetComponent<ColorCorrectionCurves>().enabled);
		Host.Frames(2);
		// Two frames after the dial is hidden, its tick source has stopped.
		Assert.False(dial.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void J39_StageHud()
	{
		Stage s = StageScene.Build();
		// The logo, its copy and the number image are built with Ui so that their CanvasRenderer
		// alpha can be read.
		Image logo = Ui<Image>("StageLogo", s.timeAttackUI.transform);
		logo.sprite = new Sprite();
		Image copy = Ui<Image>("StageLogoCopy", s.timeAttackUI.transform);
		logo.gameObject.AddComponent<Test2_StageLogoSetter>().images = new[] { copy };
		Test2_StageLogoControl fade = logo.gameObject.AddComponent<Test2_StageLogoControl>();
		Test2_StageNumberSetter number = logo.gameObject.AddComponent<Test2_StageNumberSetter>();
		number.text = new[] { Ui<Text>("StageNumber", logo.transform) };
		number.image = new[] { Ui<Image>("StageNumberImage", logo.transform) };
		// For this stage, the number text reads ステージ1, the image takes numSprite[0], and the copy
		// takes the logo's sprite.
		number.numSprite = new[] { new Sprite(), new Sprite() };
		number.transParent = new Sprite();
		Host.Mouse(Centre);
		Host.Frames(30);
		CanvasRenderer shown = logo.GetComponent<CanvasRenderer>();
		Assert.Equal(0f, shown.GetAlpha());				// the logo waits, fades in, stays, fades out
		Assert.Same(logo.sprite, copy.sprite);
		Assert.Equal("ステージ1", number.text[0].text);
		Assert.Same(number.numSprite[0], number.image[0].sprite);
		Host.Frames(120);
		// The alpha is 0 at 30 frames, 0.75 at 150, 1 at 450 and 0 again at 750.
		Assert.Equal(0.75f, shown.GetAlpha(), 2);
		Host.Frames(300);
		Assert.Equal(1f, shown.GetAlpha());
		Host.Frames(60 * 5);
		Assert.Equal(0f, shown.GetAlpha());

		Assert.InRange(s.system.GetShinchoku(), 0f, 0.02f);	// the progress keeps the furthest point reached
		Put(s, 34);
		Host.Frames(2);
		// Going back to x 2 after reaching x 34 leaves the progress at 0.5.
		Put(s, 2);
		Host.Frames(2);
		Assert.Equal(0.5f, s.system.GetShinchoku(), 2);
	}

	[Theory]
	[InlineData(30, "S")]
	[InlineData(90, "A")]
	[InlineData(150, "B")]
	[InlineData(210, "C")]
	public void Rules_RankFromTheTimeLimits(int frames, string rank)
	{
		Test2_PlayerLogManager.DeleteAll();
		Stage s = Play(0);
		// The goal is reached after the given number of frames of play. 30 frames is 0.5 s, under
		// 1, giving S. 90 frames is 1.5 s, under 2, giving A. 150 frames is 2.5 s, under 3, giving
		// B. 210 frames is 3.5 s, over all three, giving C, for which the rank explanation stays
		// hidden.
		s.timeAttackControl.timeLimitSetting = new Limits(120, 3, 2, 1);
		Host.Frames(61 + frames);
		Put(s, 68);
		Host.Frames(3);
		Test2_TimeAttackUI ui = s.timeAttackUI;
		Assert.Equal(rank == "S", ui.clearRankS.activeSelf);
		Assert.Equal(rank == "A", ui.clearRankA.activeSelf);
		Assert.Equal(rank == "B", ui.clearRankB.activeSelf);
		Assert.False(ui.clearRankC.activeSelf);
		Assert.Equal(rank != "C", ui.rankExp.activeSelf);
		Assert.Equal(rank, Test2_SaveControl.GetStageRank(1));
	}

	[Fact]
	public void Rules_PracticeShowsElapsedTime_TimeUpWithoutDeathWaits()
	{
		Test2_SaveControl.SetPracticeMode(true);		// as the practice menu starts a stage
		Stage s = Play(0);
		s.timeAttackControl.timeLimitSetting = new Limits(3, 3, 2, 1);
		// After five seconds of play, the practice count shows 00:05, and with the 3 s limit long
		// passed the mode is still ACTION.
		Host.Frames(61 + 60 * 5);
		Assert.Equal("00:05", s.timeAttackUI.RestTime.text);	// counts up; the limit is off
		Assert.Equal(Mode.ACTION, s.timeAttackUI.GetMode());

		Host.Reset();									// a normal stage that ends at time up, death or not
		s = StageScene.Build();
		s.timeAttackControl.timeLimitSetting = new Limits(1, 1, 1, 1);
		s.timeAttackControl.timeUp_WaitDeath = false;
		Host.Frames(61 + 61);
		Assert.Equal(Mode.TIME_UP, s.timeAttackUI.GetMode());
		Host.Frames(60 * 4);
		Assert.Empty(Host.LoadedLevels);				// TIME_UP shows for sceneChangeTime seconds
		// Title loads between 240 and 310 frames after TIME_UP, so the wait lies between 4 and
		// about 5.2 s.
		Host.Frames(70);
		Assert.Equal(new[] { "Title" }, Host.LoadedLevels);
	}

	[Fact]
	public void Rules_RetryReloadsTheStage_ASlowerClearIsNoRecord()
	{
		Test2_PlayerLogManager.DeleteAll();
		Stage s = null;
		// Every load rebuilds the stage and replaces s, so after the retry s refers to the new
		// scene.
		Host.SceneLoader = name => s = StageScene.Build();
		Application.LoadLevel("Stage1");
		Host.Frames(1);
		Host.Mouse(Centre);
		// The first clear comes about 0.5 s into play and, with an empty log, is a new record.
		Host.Frames(61 + 30);
		Put(s, 68);
		Host.Frames(3);
		Assert.Equal(1f, s.timeAttackUI.NewRecord.color.a);

		s.timeAttackUI.RetryScene();					// the result screen's retry button
		Host.Frames(2);
		Assert.Equal(new[] { "Stage1", "Stage1" }, Host.LoadedLevels);	// the stage's own scene
		Host.Frames(30);
		Assert.Equal(Mode.ACTION, s.timeAttackUI.GetMode());
		Assert.Equal("02:00", s.timeAttackUI.RestTime.text);	// the count starts again
		// The second run takes about 1.5 s of play, slower than the first, so it is no new record
		// and ranks second.
		Host.Frames(31 + 90);
		Put(s, 68);
		Host.Frames(3);
		Test2_TimeAttackUI ui = s.timeAttackUI;
		Assert.Equal(Mode.CLEAR_RESULT, ui.GetMode());
		Assert.Equal(0f, ui.NewRecord.color.a);
		Assert.True(ui.rankingParent[1].activeSelf);	// both clears, the faster first
		Assert.StartsWith("00:00'", ui.rankingText[0].text);
		Assert.StartsWith("00:01'", ui.rankingText[1].text);
	}
}

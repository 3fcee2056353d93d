/*
 * Each test drives the static Host world frame by frame at 60 frames a second and checks timing by
 * frame counts. Objects come from the TestScene helpers and the Host factory, are built inactive
 * and are switched on once they are wired. The tests then move the player, press keys or call
 * methods directly, and read the results from animators, audio time, Host.LoadedLevels and
 * Application.loadedLevelName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Parts of the stage flow, scene moves and ending that the job tests do not reach: the screen
// transitions, the clear motion, the hold-to-load areas and keys, the ending scroll.
public class FlowPartsTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so each one starts from a freshly reset Host.
	/// </summary>
	public FlowPartsTests() { Host.Reset(); }

	[Theory]
	[InlineData("Close", 60)]
	[InlineData("CloseFast", 30)]
	[InlineData("Open", 60)]
	[InlineData("BlackFade", 60)]
	public void Transitions_RunTheirCallbackOnceAfterTheirTime(string kind, int frames)
	{
		int calls = 0;
		System.Action done = () => calls++;
		if (kind == "Close") Test2_SceneChangeEffecter.LoadCircleEffecterClose(done);
		if (kind == "CloseFast") Test2_SceneChangeEffecter.LoadCircleEffecterCloseFast(done);
		if (kind == "Open") Test2_SceneChangeEffecter.LoadCircleEffecterOpen(done);
		if (kind == "BlackFade") Test2_SceneChangeEffecter.LoadBlackFadeEffecterClose(done);
		// The callback is bracketed in a four-frame window around its time. For CloseFast with 30,
		// it must not have run after 28 frames and must have run by 32; the 60 extra frames then
		// check that it never runs twice.
		Host.Frames(frames - 2);
		Assert.Equal(0, calls);
		Host.Frames(4);
		Assert.Equal(1, calls);
		Host.Frames(60);
		Assert.Equal(1, calls);
		GameObject screen = GameObject.Find("SceneChangeEffecter");
		Assert.Equal(kind == "Open", screen == null);		// an opened screen goes, a closed one stays
	}

	[Fact]
	public void Transitions_StageOpensThenGivesControl()
	{
		Stage s = Play(0);
		// Control must be off after 55 frames and on after 62, so the opening hands it over
		// somewhere between frames 56 and 62.
		Host.Frames(55);
		Assert.False(s.player.canControl);
		Host.Frames(7);
		Assert.True(s.player.canControl);
	}

	[Fact]
	public void ClearMotion_StartsAtTheClear()
	{
		Stage s = Play(0);
		GameObject go = Area("ClearMotion", 65, 2, 10, 4);
		Animator animator = go.AddComponent<Animator>();
		Test2_StageClearMotion motion = go.AddComponent<Test2_StageClearMotion>();
		motion.hitManager = go.AddComponent<Test2_HitManager>();
		GameObject view = Obj("ClearCameraArea");
		view.transform.position = new Vector3(60, 2, 0);
		motion.cameraArea = view.AddComponent<BoxCollider2D>();
		motion.windTimerArea = Host.Object("WindTimerArea");
		go.SetActive(true);
		// Ninety frames get past that opening before the player is moved.
		Host.Frames(90);
		s.player.transform.position = new Vector3(62, 0.7f, 0);		// in the motion's area, short of the goal
		Host.Frames(3);
		Assert.False(animator.GetBool("start"));
		Assert.False(motion.windTimerArea.activeSelf);

		// Sixty frames at x 68 give the clear time to start the animator, show the wind timer and
		// hold the camera.
		s.player.transform.position = new Vector3(68, 0.7f, 0);
		Host.Frames(60);
		Assert.True(animator.GetBool("start"));
		Assert.True(motion.windTimerArea.activeSelf);
		Assert.Equal(60f, s.camera.transform.position.x, 0);			// held to the motion's camera area
	}

	[Fact]
	public void Rules_OnlyAnUnbrokenHoldLoads()
	{
		Stage s = Play(0);
		GameObject go = Obj("SceneLoadPrace", 14, 1, 2, 2, true, "Ignore Raycast");	// unfiltered: it walks up to the player itself
		go.AddComponent<Test2_HitTrigger>();
		Test2_SceneLoadPrace place = go.AddComponent<Test2_SceneLoadPrace>();
		place.sceneName = "Next";
		// The hold lasts one second, or 60 frames. Without the restart, 45 + 45 = 90 frames would
		// already load. After the restart, 45 frames fall short, and the 20 more bring it to 65,
		// past 60.
		place.detectTime = 1;
		go.SetActive(true);
		Host.Frames(90);
		s.player.transform.position = new Vector3(14, 0.7f, 0);
		Host.Frames(45);
		s.player.transform.position = new Vector3(2, 0.7f, 0);		// steps out: the wait starts over
		Host.Frames(2);
		s.player.transform.position = new Vector3(14, 0.7f, 0);
		Host.Frames(45);
		Assert.Empty(Host.LoadedLevels);
		Host.Frames(20);
		Assert.Equal("Next", Application.loadedLevelName);

		Host.Reset();										// the title key: Escape held over escTime
		Obj("Keys").AddComponent<Test2_EscapeTitleMove>().titleName = "newTitle";
		Press(KeyCode.Escape, 45);
		Host.Frame();
		Host.Key(KeyCode.Escape, true);
		// The load comes only from this second hold: nothing loads after 45 frames, and it does
		// once 20 more have passed.
		Host.Frames(45);
		Assert.Empty(Host.LoadedLevels);
		Host.Frames(20);
		Assert.Equal("newTitle", Application.loadedLevelName);
	}

	[Fact]
	public void EndingScroll_SkipsSpeedsUpAndLeaves()
	{
		// The root stays inactive until every child is wired, so all the ending's parts start
		// together on the same frame.
		GameObject root = Host.Object("Ending");
		Test2_BGMManager bgm = Obj("BGMManager", root.transform).AddComponent<Test2_BGMManager>();
		bgm.BGM = new List<Test2_BGMManager.BGMData> { new Test2_BGMManager.BGMData { key = "ending", clip = new AudioClip("ending", 300),
			additional = new Test2_BGMManager.BGMData.AdditionalSetting(), otherSetting = new Test2_BGMManager.BGMData.OtherSetting() } };
		Obj("BGMSetter", root.transform).AddComponent<Test2_BGMSetter>().bgmName = "ending";
		GameObject roll = Obj("Scroll", root.transform);
		Animator animator = roll.AddComponent<Animator>();
		Test2_EndingScroll scroll = roll.AddComponent<Test2_EndingScroll>();
		scroll.endImage = Host.Object("EndImage", root.transform).AddComponent<Image>();
		root.SetActive(true);
		Host.Frames(60);
		// Sixty frames into the ending, save data already marks stage "5" as cleared.
		Assert.True(Test2_SaveControl.IsStageClear("5"));

		Press(KeyCode.L, 5);								// L skips 10 s of both, once a press
		// The scroll and the music both read about 11.1 s: one second of play, plus five frames
		// (about 0.08 s), plus the 10 s skip.
		Assert.Equal(11.1, animator.GetTime(), 1);
		Assert.Equal(11.1f, bgm.GetBGMSource().time, 1);
		Host.MouseButton(0, true);							// past fastScrollStart a held button speeds it up
		Host.Frame();
		Assert.Equal(3f, animator.speed);
		Host.MouseButton(0, false);
		// One frame with Escape down is enough to show the end image.
		Host.Key(KeyCode.Escape, true);
		Host.Frame();
		Assert.True(scroll.endImage.gameObject.activeSelf);

		scroll.Move();										// the end: only clickToMove leaves
		Host.Frames(65);
		Assert.Empty(Host.LoadedLevels);
		scroll.clickToMove = true;
		scroll.Move();
		Host.Frames(65);
		Assert.Equal("newTitle", Application.loadedLevelName);
	}
}

/*
 * Drives the share feature end to end on a hand-built stage. BuildStage wires a small time-attack
 * scene whose goal sits where the test later moves the player, and BuildHomeConfig builds the home
 * screen's account panel when the scene loader is asked for "Home". The tests walk the Twitter
 * window from the captured image through PIN entry to posting, checking TwitterService's recorded
 * tweets. They also check that an account kept after a correct PIN skips the PIN step the next
 * time, and that the home screen removes it again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Sharing: a stage clear posted through the Twitter window, and the linked account on the home screen.
public class ShareTests
{
	/// <summary>
	/// Each test starts from a reset host and a freshly read play log, so no scene or saved log
	/// carries over between tests.
	/// </summary>
	public ShareTests() { Host.Reset(); Test2_PlayerLogManager.Load(); }

	// A stage as the time attack needs it: the system, a player held still (its fields only), the
	// time-attack control and UI with the share window, the share image, the capture camera, the music and a goal.
	static Test2_TimeAttackUI BuildStage()
	{
		// Every object hangs under this root, which is activated only at the end, after all
		// references are assigned.
		var root = Host.Object("Stage");
		Add<Test2_BGMManager>("BGMManager", root.transform);
		var sys = Add<Test2_ActionGameSystem>("ActionGameSystem", root.transform);
		sys._stageCode = "sorazima"; sys.stageName = "空島"; sys.stageNumber = 1;
		sys.camera = Add<Camera>("Camera", root.transform);
		sys.player = Add<Test2_PlayerMain>("Player", root.transform);
		// The player component is switched off so it does not move by itself. The test moves it by
		// setting its position, and the kinematic body and collider still let it touch the goal's
		// trigger.
		sys.player.enabled = false;
		sys.player.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		sys.player.gameObject.AddComponent<BoxCollider2D>();

		var control = Add<Test2_TimeAttackControl>("TimeAttackControl", root.transform);
		control.playerMain = sys.player;
		control.timeReset = true;
		// A clear of about one second is below every threshold given here, so the test expects
		// rank S.
		control.timeLimitSetting = new Test2_TimeAttackCSVLoader.Data(300, 200, 150, 100);
		sys.timeAttackControl = control;

		var ui = Add<Test2_TimeAttackUI>("TimeAttackUI", root.transform);
		ui.audioSource = ui.gameObject.AddComponent<AudioSource>();
		ui.mouseIcon = Add<Test2_MouseIcon>("MouseIcon", root.transform);
		ui.mouseIcon.mouseIconChangerObject = Obj("MouseIconChanger", root.transform);
		// Type.GetField without binding flags finds only public instance fields, so each name must
		// match a public field of the UI type. A wrong name makes GetField return null and
		// SetValue throw.
		foreach (var f in new[] { "ClearTime", "ClearTimeMilli", "StageTime", "StageTimeMilli", "RestTime", "RestTimeMilliSec", "practiceText" })
			typeof(Test2_TimeAttackUI).GetField(f).SetValue(ui, Add<Text>(f, ui.transform));
		ui.NewRecord = Add<Image>("NewRecord", ui.transform);
		ui.clearRankS = Obj("S", ui.transform); ui.clearRankA = Obj("A", ui.transform);
		ui.clearRankB = Obj("B", ui.transform); ui.clearRankC = Obj("C", ui.transform);
		ui.rankExp = Obj("RankExp", ui.transform);
		ui.stageTimeText = new[] { Add<Text>("Stage1Time", ui.transform) };
		ui.stageTimeParent = new[] { Obj("Stage1", ui.transform) };

		var window = Host.Object("TwitterWindow", ui.transform).AddComponent<Test2_TwitterWindow>();
		window.captureImage = Add<RawImage>("Capture", window.transform);
		window.tweetText = Add<Text>("Text", window.transform);
		window.pinParent = Obj("Pin", window.transform);
		window.postParent = Obj("Post", window.transform);
		window.errorMessage = Obj("Error", window.transform);
		ui.TwitterParent = window;

		var image = Add<Test2_TwitterShareImageUI>("ShareImage", root.transform);
		foreach (var f in new[] { "stageNameText", "stageNumberText", "resultText", "rankText" })
			typeof(Test2_TwitterShareImageUI).GetField(f).SetValue(image, Add<Text>(f, image.transform));
		var capture = Add<Test2_CaptureScreenShot>("CaptureCamera", root.transform);
		capture.camera = capture.gameObject.AddComponent<Camera>();
		capture.camera.enabled = false;
		// The capture camera is kept disabled and draws into a 400 by 300 texture with a 24-bit
		// depth buffer, which the window's capture image is checked to hold after opening.
		capture.renderTexture = new RenderTexture(400, 300, 24);

		var goal = Add<Test2_StageClearArea>("Goal", root.transform);
		goal.gameObject.AddComponent<Test2_HitManager>();
		goal.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		// The goal sits at x 10, the same point the test moves the player to.
		goal.transform.position = new Vector3(10, 0, 0);
		root.SetActive(true);
		return ui;
	}

	static Test2_HomeTwitterConfig BuildHomeConfig()
	{
		var config = Host.Object("TwitterConfig").AddComponent<Test2_HomeTwitterConfig>();
		config.accountName = Add<Text>("Account", config.transform);
		config.button = Obj("Unlink", config.transform);
		config.gameObject.SetActive(true);
		return config;
	}

	[Fact]
	public void J32_ShareOnTwitter()
	{
		Test2_HomeTwitterConfig home = null;
		// The loader runs on every scene load, but only the "Home" load builds the account panel,
		// and the lambda keeps a reference to it for the checks after LoadHome.
		Host.SceneLoader = name => { if (name == "Home") home = BuildHomeConfig(); };
		var ui = BuildStage();
		Host.Frames(120);                                    // the opening circle, then 1 s of play
		GameObject.Find("Player").transform.position = new Vector3(10, 0, 0);   // the player reaches the goal
		Host.Frames(5);
		// Five frames after the player reaches the goal, the UI is in CLEAR_RESULT, and the share
		// image carries the stage name and number set in BuildStage, plus the rank.
		Assert.Equal(Test2_TimeAttackUI.Mode.CLEAR_RESULT, ui.GetMode());
		var image = Object.FindObjectOfType<Test2_TwitterShareImageUI>();
		Assert.Equal("空島", image.stageNameText.text);
		Assert.Equal("1", image.stageNumberText.text);
		Assert.Equal("S", image.rankText.text);

		ui.OpenTwitterWindow();                              // the Tweet button
		var window = ui.TwitterParent;
		Assert.True(window.gameObject.activeSelf);
		Assert.NotNull(window.captureImage.texture);
		Assert.Equal(Test2_TwitterWindow.tweetString, window.tweetText.text);
		Assert.True(window.pinParent.activeSelf);
		Host.Frames(2);
		// The value SignIn returns is passed as the PIN, so the window receives the correct one.
		window.InputPin(TwitterService.SignIn("hook_girl_fan"));   // the PIN from the authorization page
		Host.Frames(2);
		Assert.True(window.postParent.activeSelf);
		window.Post();
		Host.Frames(4);
		// Posting yields exactly one tweet under the signed-in screen name, with the window's text
		// and an attached image, and then closes the window.
		Assert.Single(TwitterService.Tweets);
		Assert.Equal("hook_girl_fan", TwitterService.Tweets[0].ScreenName);
		Assert.Equal(window.tweetText.text, TwitterService.Tweets[0].Text);
		Assert.NotNull(TwitterService.Tweets[0].Media);
		Assert.False(window.gameObject.activeSelf);

		ui.LoadHome();
		Host.Frames(65);
		// The panel is read 65 frames after LoadHome and shows the linked screen name with a
		// leading @.
		Assert.True(home.accountName.gameObject.activeSelf);
		Assert.Equal("@hook_girl_fan", home.accountName.text);
		home.Kaijo();                                        // unlink
		Assert.False(home.accountName.gameObject.activeSelf);
		Assert.False(home.button.activeSelf);
		// After the unlink, MakeAccsesTakenResponce returns null, the same as before any account
		// was linked.
		Assert.Null(Test2_TwitterWindow.MakeAccsesTakenResponce());
	}

	[Fact]
	public void Share_WrongPinAndSavedAccount()
	{
		var ui = BuildStage();
		Host.Frame();
		var window = ui.TwitterParent;
		// The window is opened directly, without clearing the stage first.
		window.OpenWindow_WithCapture();
		Host.Frames(2);
		TwitterService.SignIn("fan");
		window.InputPin("0000000x");                         // a wrong PIN is refused
		Host.Frames(2);
		Assert.True(window.errorMessage.activeSelf);
		Assert.True(window.pinParent.activeSelf);
		// A refused PIN leaves nothing saved, so MakeAccsesTakenResponce still returns null.
		Assert.Null(Test2_TwitterWindow.MakeAccsesTakenResponce());

		window.InputPin(TwitterService.SignIn("fan"));
		Host.Frames(2);
		// Closing and reopening after a correct PIN shows that the account is kept between
		// openings of the window.
		window.Close();
		window.OpenWindow_WithCapture();                     // a saved account goes straight to posting
		Assert.False(window.pinParent.activeSelf);
		Assert.True(window.postParent.activeSelf);
		Assert.False(window.errorMessage.activeSelf);
	}
}

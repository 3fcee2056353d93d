/*
 * Drives the menu scenes through the test host and checks the loaded levels, UI text, and the save
 * and play-log state. Each test builds its components on host objects, fills their fields, and
 * only then activates them. It steps frames at 60 a second; one-second scene transitions are
 * checked after 65 frames. The constructor resets the host and reads the play log back, so every
 * test starts from the same run. BuildTitle and BuildHome wire the title and home controls with
 * fixed scene names. BuildNameEntry assembles a whole stage system around the name keyboard.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Menu jobs: title, home, practice menu, name entry, ending, ranking board.
public class MenuTests
{
	// A new run: the engine reset and the play log read back from the (empty) save, as the first Start does.
	public MenuTests() { Host.Reset(); Test2_PlayerLogManager.Load(); }

	/// <summary>
	/// Builds the title control with its next-scene and tutorial-scene names assigned before
	/// SetActive(true), so the control already has them when it activates.
	/// </summary>
	static Test2_FregeTitleControl BuildTitle()
	{
		var title = Host.Object("TitleControl").AddComponent<Test2_FregeTitleControl>();
		title.nextSceneName = "Home";
		title.tutorialSceneName = "Tutorial";
		title.gameObject.SetActive(true);
		return title;
	}

	/// <summary>
	/// The optional setup callback runs after the required fields are filled and before activation,
	/// so a test can attach the player, panels and buttons first.
	/// </summary>
	static Test2_HomeUIControl BuildHome(System.Action<Test2_HomeUIControl> setup = null)
	{
		var home = Host.Object("HomeUI").AddComponent<Test2_HomeUIControl>();
		home.gameObject.AddComponent<AudioSource>();
		home.doorText = Add<Text>("DoorText", home.transform);
		home.tutorialName = "tutorial";
		home.stage1Name = "stage1"; home.stage2Name = "stage2"; home.stage3Name = "stage3"; home.stage4Name = "stage4";
		if (setup != null) setup(home);
		home.gameObject.SetActive(true);
		return home;
	}

	[Fact]
	public void J26_Title()
	{
		var title = BuildTitle();
		Host.Frames(60);                 // 1 s: before startTime the press is ignored
		title.LoadStartSceneFunc();
		// Waiting another 90 frames still loads nothing, so the early press was dropped rather
		// than held until the start time.
		Host.Frames(90);
		Assert.Empty(Host.LoadedLevels);
		title.LoadStartSceneFunc();      // the circle closes in 1 s, then the tutorial loads
		Host.Frames(65);
		Assert.Equal("Tutorial", Application.loadedLevelName);

		// With the tutorial marked finished, a freshly built title sends the same press to the
		// home scene instead.
		Test2_SaveControl.SetTutorialEnd();
		title = BuildTitle();
		// 150 frames is 2.5 s, well past the start delay the first half of the test runs into.
		Host.Frames(150);
		title.LoadStartSceneFunc();
		Host.Frames(65);
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void Title_DeleteAllAndInterruptedStage()
	{
		// The interrupted stage loads and is forgotten.
		Test2_SaveControl.SetIntaruptStage("stage2");
		// An interrupted stage loads on the next frame, and the interrupted-stage entry is cleared
		// from the save.
		BuildTitle().LoadInterruptScene();
		Host.Frame();
		Assert.Equal("stage2", Application.loadedLevelName);
		Assert.False(Test2_SaveControl.HasIntaruptStage());

		// Delete-all needs a second press more than 3 s after the first.
		Test2_SaveControl.SetTutorialEnd();
		// A name is logged so the check at the end can show the play log is wiped along with the
		// tutorial flag.
		Test2_PlayerLogManager.AddPlayerData("あい");
		var config = Host.Object("Config").AddComponent<Test2_TitleConfigControl>();
		config.buttonObject = Obj("DeleteButton", config.transform);
		config.buttonObject.AddComponent<Animator>();
		config.gameObject.SetActive(true);
		// Opening the confirmation only raises the animator's mazi flag on the delete button.
		config.OpenMaziDeleate();
		Assert.True(config.buttonObject.GetComponent<Animator>().GetBool("mazi"));
		Host.Frames(60);
		// The first press comes 1 s after opening and leaves the save untouched through the 150
		// frames that follow. The second press 2.5 s later wipes the save and reloads the title 65
		// frames on.
		config.MaziDeleate();
		Host.Frames(150);
		Assert.True(Test2_SaveControl.IsTutorialEnd());
		config.MaziDeleate();
		Host.Frames(65);
		Assert.Equal("newTitle", Application.loadedLevelName);
		Assert.False(Test2_SaveControl.IsTutorialEnd());
		Assert.Equal(0, Test2_PlayerLogManager.GetNameCount("あい"));
	}

	[Fact]
	public void Title_BackgroundLoops()
	{
		var amikake = Host.Object("Amikake").AddComponent<Test2_TitleAmikakeMove>();
		amikake.moveAngle = -90;         // straight left at 10 a second
		amikake.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-95, 0);
		amikake.gameObject.SetActive(true);
		Host.Frames(45);                 // passes -100 after half a second and jumps by move
		// 45 frames is 0.75 s, so the image moves 7.5 left to -102.5. Crossing -100 adds 879,
		// which ends at 776.5.
		Assert.Equal(-95f - 7.5f + 879f, amikake.GetComponent<RectTransform>().anchoredPosition.x, 0.01f);
	}

	[Fact]
	public void J27_Home()
	{
		// With stages 1 and 2 cleared, the door offers stage 3 and loads it with a 240 s limit and
		// extra mode off.
		Test2_SaveControl.SetStageClear("1");
		Test2_SaveControl.SetStageClear("2");
		var home = BuildHome();
		Host.Frame();
		Assert.Equal("ステージ3を始める", home.doorText.text);
		home.DoorOpen();
		Host.Frames(65);
		Assert.Equal("stage3", Application.loadedLevelName);
		Assert.Equal(240f, Test2_TimeAttackControl.s_timeLimit);
		Assert.False(Test2_SaveControl.IsExtraMode());

		Test2_SaveControl.SetStageClear("3");
		Test2_SaveControl.SetStageClear("4");
		home = BuildHome();
		// extraTimeLimit is set after activation but before the first frame. With all four stages
		// cleared, the door starts extra mode from stage 1 and hands this 200 s on as the limit.
		home.extraTimeLimit = 200;
		Host.Frame();
		Assert.Equal("エキストラモードを始める", home.doorText.text);
		home.DoorOpen();
		Host.Frames(65);
		Assert.Equal("stage1", Application.loadedLevelName);
		Assert.Equal(200f, Test2_TimeAttackControl.s_timeLimit);
		Assert.True(Test2_SaveControl.IsExtraMode());
	}

	[Fact]
	public void Home_MenusAndConfig()
	{
		Test2_ConfigButton config = null;
		Test2_PopButton pop = null;
		var home = BuildHome(h =>
		{
			h.player = Host.Object("Player").AddComponent<Test2_PlayerMain>();   // held still: only its canControl is used
			h.player.enabled = false;
			h.openWindow = new AudioClip("open", 1);
			h.popUpUI = Obj("PopUp", h.transform);
			config = Add<Test2_ConfigButton>("Config", h.transform);
			// The config button starts inactive and doubles as configUI, so opening the config
			// window is what shows it.
			config.gameObject.SetActive(false);
			config.gameObject.AddComponent<Image>();
			config.flagName = "Sound";
			config.OnImage = new Sprite(); config.OffImage = new Sprite();
			h.configUI = config.gameObject;
			pop = Add<Test2_PopButton>("PopButton", h.transform);
			pop.popImage = Add<Image>("PopImage", pop.transform);
			h.practiceUI = Obj("Practice", h.transform);
			h.dataUI = Obj("Data", h.transform);
			h.selectUI = Obj("Select", h.transform);
		});
		Host.Frame();
		pop.OnPointerEnter(new PointerEventData(null));
		Host.Frames(30);
		// Half a second after the pointer enters, the pop image is at about half scale, compared
		// to one decimal place.
		Assert.Equal(0.5f, pop.popImage.transform.localScale.x, 1);
		home.OpenConfigUI();                                  // pops close, the window opens with its sound
		Assert.Equal(0f, pop.popImage.transform.localScale.x);
		Assert.False(home.popUpUI.activeSelf);
		Assert.False(home.player.canControl);
		Assert.Contains(home.openWindow, Host.Played);
		Host.Frame();
		// With no saved Sound setting the button shows its off sprite. One press turns the setting
		// on, saves it and swaps in the on sprite.
		Assert.Same(config.OffImage, config.GetComponent<Image>().sprite);
		config.OnPointerDown(new PointerEventData(null));   // the config flag flips and is saved
		Assert.True(Test2_SaveControl.GetConfigSetting("Sound"));
		Assert.Same(config.OnImage, config.GetComponent<Image>().sprite);

		home.OpenSelectUI();                                  // back to the pop-up menu: the select panel closes
		home.OpenPopUpUI();
		Assert.False(home.selectUI.activeSelf);
		// Returning to the pop-up menu also gives control back to the player that opening the
		// config window took away.
		Assert.True(home.player.canControl);
	}

	[Fact]
	public void J28_PracticeMenu()
	{
		// A practice panel and a single list row pointing at the tutorial scene. The row's label
		// and start button depend on a tutorial clear being in the play log.
		var stage = Host.Object("PracticeStage").AddComponent<Test2_PracticeStage>();
		stage.samnailImage = Add<Image>("Samnail", stage.transform);
		stage.prizeImage = Add<Image>("Prize", stage.transform);
		stage.timeText = Add<Text>("Time", stage.transform);
		stage.startButton = Obj("Start", stage.transform);
		var row = Add<Test2_PracticeList>("Row", stage.transform);
		row.gameObject.AddComponent<RectTransform>();
		row.prizeImage = Add<Image>("RowPrize", row.transform);
		row.stageStr = Add<Text>("RowText", row.transform);
		row.practiceSetting = stage;
		row.sceneName = "tutorial";
		row.stageName = "チュートリアル";
		stage.gameObject.SetActive(true);
		Host.Frame();
		// With no clear logged, the row shows only dashes. Starting then neither shows the start
		// button nor loads a scene.
		Assert.Equal("--", row.stageStr.text);
		row.OpenStageInfo();                                  // a closed row gives nothing to start
		stage.StartPractice();
		Host.Frames(65);
		Assert.False(stage.startButton.activeSelf);
		Assert.Empty(Host.LoadedLevels);

		BuildHome();                                          // the home opens the tutorial's practice
		// A full clear of 75.5 s is logged. After one frame with the home built, the row gains its
		// label, and the time reads 01:15'50: 1 minute, 15 seconds, 50 hundredths.
		Test2_PlayerLogManager.AddClearData("あい", "tutorial", 1, 75.5f, Vector2.zero);
		Host.Frame();
		Assert.Equal("00  チュートリアル", row.stageStr.text);
		row.OpenStageInfo();
		Assert.True(stage.startButton.activeSelf);
		Assert.Equal("01:15'50", stage.timeText.text);
		stage.StartPractice();
		Host.Frames(65);
		Assert.Equal("tutorial", Application.loadedLevelName);
		// Loading through the practice panel marks practice mode in the save.
		Assert.True(Test2_SaveControl.IsPracticeMode());
	}

	// A stage's name entry: the system, a held player and camera, the logo, the advice panel.
	static Test2_NameInput BuildNameEntry()
	{
		var sys = Host.Object("ActionGameSystem").AddComponent<Test2_ActionGameSystem>();
		sys.player = Add<Test2_PlayerMain>("Player", sys.transform);
		// The player, its camera follow and the time-attack UI are disabled so nothing moves
		// during entry. canControl starts false so the test can see OKAction hand control back.
		sys.player.enabled = false;
		sys.player.canControl = false;
		sys.camera = Add<Camera>("Camera", sys.transform);
		sys.camera.gameObject.AddComponent<Test2_CameraMain>().enabled = false;
		sys.camera.GetComponent<Test2_CameraMain>().canCameraExpend = false;
		Add<Test2_TimeAttackUI>("TimeAttackUI", sys.transform).enabled = false;
		var advice = Add<Test2_AdviceComment>("Advice", sys.transform);
		advice.panel = Host.Object("Panel", advice.transform);
		advice.commentText = Add<Text>("Comment", advice.transform);
		advice.faceImage = Add<Image>("Face", advice.transform);
		advice.faceSprites = new[] { new Sprite() };

		var input = Add<Test2_NameInput>("NameInput", sys.transform);
		input.stageLogoControl = Add<Test2_StageLogoControl>("Logo", sys.transform);
		input.stageLogoControl.gameObject.AddComponent<Image>();
		input.stageLogoControl.stopping = true;
		input.nameText = Add<Text>("Name", input.transform);
		input.uiParent = Host.Object("Keyboard", input.transform);
		// Ten key columns of five keys each, and two suggestion buttons. The first frame fills the
		// key labels, so column 1's first key reads か.
		input.aiueoParent = new Test2_AIUEOParent[10];
		for (int i = 0; i < 10; i++)
		{
			input.aiueoParent[i] = Add<Test2_AIUEOParent>("Keys" + i, input.uiParent.transform);
			input.aiueoParent[i].keyTexts = new Text[5];
			for (int k = 0; k < 5; k++) input.aiueoParent[i].keyTexts[k] = Add<Text>("Key", input.aiueoParent[i].transform);
		}
		input.sugest = new Test2_PlayerNameButton[2];
		for (int i = 0; i < 2; i++)
		{
			input.sugest[i] = Add<Test2_PlayerNameButton>("Sugest" + i, input.uiParent.transform);
			input.sugest[i].nameText = Add<Text>("Text", input.sugest[i].transform);
			input.sugest[i].numText = Add<Text>("Num", input.sugest[i].transform);
		}
		sys.gameObject.SetActive(true);
		return input;
	}

	[Fact]
	public void J29_NameEntry()
	{
		// Logging the same name twice gives that name a count of 2, which the suggestion shows.
		Test2_PlayerLogManager.AddPlayerData("かいと");
		Test2_PlayerLogManager.AddPlayerData("かいと");
		var input = BuildNameEntry();
		Host.Frame();
		Assert.False(input.uiParent.activeSelf);
		Assert.Equal("か", input.aiueoParent[1].keyTexts[0].text);
		Host.MouseButton(0, true);                            // the first click shows the keyboard
		Host.Frame();
		Host.MouseButton(0, false);
		Assert.True(input.uiParent.activeSelf);

		input.aiueoParent[1].Push(0);                         // か
		Host.Frame();
		Assert.Equal("か", input.nameText.text);
		Assert.Equal("かいと", input.sugest[0].nameText.text);
		Assert.Equal("2", input.sugest[0].numText.text);
		// Only one logged name begins with か, so the second suggestion stays hidden.
		Assert.False(input.sugest[1].gameObject.activeSelf);
		input.sugest[0].Push();
		Host.Frame();
		Assert.Equal("かいと", input.nameText.text);
		Host.MouseButton(1, true);                            // a right click deletes
		Host.Frame();
		Host.MouseButton(1, false);
		Host.Frame();
		Assert.Equal("かい", input.nameText.text);

		// Accepting closes the keyboard, gives the player control, and logs the name once. It also
		// shows the advice panel, which has closed again by 250 frames later.
		input.OKAction();
		Assert.False(input.uiParent.activeSelf);
		Assert.True(Test2_ActionGameSystem.Instance.player.canControl);
		Assert.Equal(1, Test2_PlayerLogManager.GetNameCount("かい"));
		var advice = Test2_AdviceComment.Instance;
		Assert.Equal("かいさんがスタートしました", advice.commentText.text);
		Assert.True(advice.panel.activeSelf);
		Host.Frames(250);
		Assert.False(advice.panel.activeSelf);
	}

	[Fact]
	public void NameEntry_Rules()
	{
		var input = BuildNameEntry();
		Host.Frame();
		input.OKAction();                                     // an empty name is not taken
		Assert.Empty(Test2_PlayerLogManager.playerData);
		Test2_NameInput.AddBack("はは");
		input.HeadHenkan();                                   // は -> ば -> ぱ -> は
		Assert.Equal("はば", Test2_NameInput.PlayerName);
		input.HeadHenkan();
		input.HeadHenkan();
		Assert.Equal("はは", Test2_NameInput.PlayerName);
		Test2_NameInput.AddBack("あいうえおかきくけこさし");  // cut at 12
		Assert.Equal("ははあいうえおかきくけこ", Test2_NameInput.PlayerName);
		// At the 12-character limit a space adds nothing.
		input.PushSpace();
		Assert.Equal(12, Test2_NameInput.PlayerName.Length);
	}

	[Fact]
	public void J30_Ending()
	{
		string[] ranks = { "S", "A", "B", "C", "A" };
		// Stage i gets 60·i + 0.25 s, so stage 2's 120.25 s reads 02:00'25. Stage 4's C rank is
		// shown blank on the board.
		for (int i = 1; i <= 5; i++) Test2_SaveControl.SetStageTimeRank(i, 60f * i + 0.25f, ranks[i - 1]);
		Test2_SaveControl.SetExtraMode(true);
		// 550 s is 9 min 10 s, below rankTime_S of 600. The overall rank is therefore S in
		// sRankColor, and the tweet carries both the total and the rank.
		Test2_TimeAttackControl.s_passedTime = 550f;           // the extra run's total time

		var board = Host.Object("Board").AddComponent<Test2_EndingTimeSet>();
		board.stageTime = new Text[5];
		board.clearRank = new Text[5];
		for (int i = 0; i < 5; i++) { board.stageTime[i] = Add<Text>("Time", board.transform); board.clearRank[i] = Add<Text>("Rank", board.transform); }
		board.allTime = Add<Text>("All", board.transform);
		board.allRank = Add<Text>("AllRank", board.transform);
		board.sRankColor = Color.red;
		board.rankTime_S = 600; board.rankTime_A = 900;
		var roll = Add<Test2_FestivalStaffRoll>("StaffRoll", board.transform);
		roll.textMesh = roll.gameObject.AddComponent<TextMesh>();
		roll.animator = roll.gameObject.AddComponent<Animator>();
		roll.nextSceneName = "newTitle";
		board.gameObject.SetActive(true);
		Host.Frame();

		Assert.Equal("02:00'25", board.stageTime[1].text);
		Assert.Equal(new[] { "S", "A", "B", "", "A" }, System.Array.ConvertAll(board.clearRank, t => t.text));
		Assert.Equal("09:10'00", board.allTime.text);
		Assert.Equal("S", board.allRank.text);
		Assert.Equal(Color.red, board.allRank.color);
		Assert.Contains("トータルタイム09:10'00でクリアした！ ランクS！Congratulations！", Test2_TwitterWindow.tweetString);

		Assert.Equal("クリアタイム ： 09:10'00", roll.textMesh.text);
		// Showing the ending also logs one clear of sorazima and saves the play log under the
		// PlayerLogManager key.
		Assert.Equal(1, Test2_PlayerLogManager.GetClearCount("sorazima"));
		Assert.Contains("ClearData,1|", Test2_SaveControl.GetStr("PlayerLogManager"));
		// Once scene changes are allowed, a click sets the roll's animator speed to 3 and loads
		// nextSceneName within that same frame.
		roll.canChangeScene = true;
		Host.MouseButton(0, true);
		Host.Frame();
		Assert.Equal(3f, roll.animator.speed);
		Assert.Equal("newTitle", Application.loadedLevelName);
	}

	[Fact]
	public void Ending_RanksHiddenWithoutS()
	{
		// Extra mode is left off and the total of 900 equals rankTime_A. With this setup the stage
		// rank and the overall rank are both blank.
		Test2_SaveControl.SetStageTimeRank(1, 70f, "A");
		Test2_TimeAttackControl.s_passedTime = 900f;
		var board = Host.Object("Board").AddComponent<Test2_EndingTimeSet>();
		board.stageTime = new Text[5];
		board.clearRank = new Text[5];
		for (int i = 0; i < 5; i++) { board.stageTime[i] = Add<Text>("Time", board.transform); board.clearRank[i] = Add<Text>("Rank", board.transform); }
		board.allTime = Add<Text>("All", board.transform);
		board.allRank = Add<Text>("AllRank", board.transform);
		board.rankTime_S = 600; board.rankTime_A = 900;
		board.gameObject.SetActive(true);
		Host.Frame();
		Assert.Equal("", board.clearRank[0].text);
		Assert.Equal("", board.allRank.text);
		string tweet = Test2_TwitterWindow.tweetString;	// the plain clear message: no total, no rank
		Assert.Contains("をクリアした！", tweet);
		Assert.DoesNotContain("トータルタイム", tweet);
		Assert.DoesNotContain("ランク", tweet);
	}

	[Fact]
	public void J31_RankingBoard()
	{
		// Clears are ranked fastest first across sorazima and tenkuu_kai, and the entry with 0.5
		// progress is left out. With only three clears, the fourth row stays empty.
		Test2_PlayerLogManager.AddClearData("あい", "sorazima", 1, 90f, Vector2.zero);
		Test2_PlayerLogManager.AddClearData("かい", "sorazima", 1, 60f, Vector2.zero);
		Test2_PlayerLogManager.AddClearData("さい", "sorazima", 0.5f, 30f, Vector2.zero);   // not a clear
		Test2_PlayerLogManager.AddClearData("たい", "tenkuu_kai", 1, 120f, Vector2.zero);
		var view = Host.Object("Ranking").AddComponent<Test2_RankingViewControl>();
		view.rankingText = new Text[4];
		for (int i = 0; i < 4; i++) view.rankingText[i] = Add<Text>("Rank" + i, view.transform);
		view.gameObject.SetActive(true);
		Host.Frame();
		Assert.Equal(new[] { "1位   かい   01:00'00", "2位   あい   01:30'00", "3位   たい   02:00'00", "" },
			System.Array.ConvertAll(view.rankingText, t => t.text));
	}
}

/*
 * Exercises the save statics, the play log, the stage-mode and music components and the time-limit
 * table loader. Small helpers build and activate a music object, a stage system or a play-log
 * object. Scene loads go through Host.SceneLoader, which builds the next scene's objects, so a
 * test can check what survives a load. Launch clears the play log's private loaded flag so that
 * the next scene reads the saved log again, as a new start of the game would.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

// System jobs: save data, play log, stage modes, music, the time-limit table.
public class SystemTests
{
	public SystemTests() { Host.Reset(); }

	[Fact]
	public void J01_SaveData()
	{
		// The name is expected to be stored in PlayerPrefs under the prefix newSHG__ followed by
		// the given key.
		Test2_SaveControl.SetStr("PlayerName", "taro");
		Test2_SaveControl.SetFloat("Volume", 0.5f);
		Test2_SaveControl.SetStageTimeRank(2, 75.5f, "A");
		Test2_SaveControl.SetIntaruptStage("stage3");
		Test2_SaveControl.SetTutorialEnd();
		Test2_SaveControl.SetConginSetting("Sound", true);
		Test2_SaveControl.SetPracticeMode(true);
		Test2_SaveControl.SetExtraMode(true);
		Test2_SaveControl.SetStageClear("stage1");
		Test2_SaveControl.SetStageClearTime("stage1", 42f);
		Test2_SaveControl.SetStageClearRank("stage1", "S");

		Assert.Equal("taro", PlayerPrefs.GetString("newSHG__PlayerName"));
		Assert.Equal(0.5f, Test2_SaveControl.GetFloat("Volume"));
		Assert.True(Test2_SaveControl.HasStageTime(2));
		Assert.False(Test2_SaveControl.HasStageTime(1));
		Assert.Equal(75.5f, Test2_SaveControl.GetStageTime(2));
		Assert.Equal("A", Test2_SaveControl.GetStageRank(2));
		Assert.True(Test2_SaveControl.HasIntaruptStage());
		Assert.Equal("stage3", Test2_SaveControl.GetIntaruptStage());
		Assert.True(Test2_SaveControl.IsTutorialEnd());
		Assert.True(Test2_SaveControl.GetConfigSetting("Sound"));
		Assert.True(Test2_SaveControl.IsPracticeMode() && Test2_SaveControl.IsExtraMode());
		Assert.True(Test2_SaveControl.IsStageClear("stage1"));
		Assert.False(Test2_SaveControl.IsStageClear("stage2"));
		Assert.Equal(42f, Test2_SaveControl.GetStageClearTime("stage1"));
		Assert.True(Test2_SaveControl.GetStageClearRank("stage1", "S"));
		Assert.False(Test2_SaveControl.GetStageClearRank("stage1", "A"));

		// After DeleteAll, flags read false again and a missing string reads as an empty string.
		Test2_SaveControl.DeleteAll();
		Assert.False(Test2_SaveControl.IsTutorialEnd());
		Assert.Equal("", Test2_SaveControl.GetStr("PlayerName"));
	}

	[Fact]
	public void SaveData_Resets()
	{
		Test2_SaveControl.SetStageTimeRank(9, 60f, "B");
		Test2_SaveControl.SetIntaruptStage("stage3");
		// After the resets, a stage with no time reads 0 and a missing interrupted stage reads as
		// an empty string.
		Test2_SaveControl.ResetStageTimes();
		Test2_SaveControl.ResetIntruptStage();

		Assert.False(Test2_SaveControl.HasStageTime(9));
		Assert.Equal(0f, Test2_SaveControl.GetStageTime(9));
		Assert.False(Test2_SaveControl.HasIntaruptStage());
		Assert.Equal("", Test2_SaveControl.GetIntaruptStage());
	}

	// A new launch of the game: the play log has not been read yet (a static that only a new process resets).
	static void Launch()
	{
		// Static and NonPublic are needed to find the private static field. A renamed field makes
		// GetField return null and SetValue throw.
		typeof(Test2_PlayerLogManager).GetField("loaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	static Test2_PlayerLogManager LogScene()
	{
		GameObject go = Host.Object("PlayerLogManager");
		Test2_PlayerLogManager log = go.AddComponent<Test2_PlayerLogManager>();
		go.SetActive(true);
		return log;
	}

	[Fact]
	public void J02_PlayLog()
	{
		Launch();
		// The saved log has one section per kind, each a header of name and count followed by that
		// many entries, all split by "|". In each clear entry, the third field is the shinchoku
		// and the fourth is the time.
		Test2_SaveControl.SetStr("PlayerLogManager",
			"DeathData,0|ClearData,2|aki,stage1,1,50,2016/1/1,10:0,3,4|ben,stage1,0.5,30,2016/1/1,10:5,0,0|PlayerData,1|aki,2016/1/1,10:0|");
		Host.SceneLoader = name => LogScene();
		Application.LoadLevel("title");
		Host.Frames(2);

		// Of the two stage1 clears, only the one with shinchoku 1 counts as a clear, while both
		// count as players.
		Assert.Equal(1, Test2_PlayerLogManager.GetClearCount("stage1"));
		Assert.Equal(2, Test2_PlayerLogManager.GetStagePlayerCount("stage1"));
		Assert.Equal(1, Test2_PlayerLogManager.GetNameCount("aki"));

		Test2_PlayerLogManager.AddPlayerData("ben");
		Test2_PlayerLogManager.AddClearData("ben", "stage1", 1f, 40f, Vector2.zero);
		// Loading another level writes the log back with the new player and clear appended, so the
		// counts become 3 and 2.
		Application.LoadLevel("stage1");
		Host.Frames(2);

		string saved = Test2_SaveControl.GetStr("PlayerLogManager");
		Assert.StartsWith("DeathData,0|ClearData,3|aki,stage1,1,50,2016/1/1,10:0,3,4|", saved);
		Assert.Contains("|PlayerData,2|aki,2016/1/1,10:0|ben,", saved);
		var sorted = Test2_PlayerLogManager.GetSortedClearDat("stage1");
		// Clears with shinchoku 1 come first in ascending time, 40 then 50, and the 0.5 clear (30)
		// follows them despite its shorter time.
		Assert.Equal(new[] { 40f, 50f, 30f }, sorted.ConvertAll(d => d.time));
		// At 45 s with shinchoku 1, only the 40 s full clear is faster, so the rank is 2.
		Assert.Equal(2, Test2_PlayerLogManager.GetStageClearRank(45f, 1f, "stage1"));

		Test2_PlayerLogManager.DeleteAll();
		// After DeleteAll the saved log keeps all three section headers with zero counts.
		Assert.Equal("DeathData,0|ClearData,0|PlayerData,0|", Test2_SaveControl.GetStr("PlayerLogManager"));
		Assert.Equal(0, Test2_PlayerLogManager.GetNameCount("ben"));

		// Under a locale with a decimal comma the saved clears read back.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		// The comma is also the log's field separator, so 12.5 and (1.5, 2) read back unchanged
		// only if numbers are written and read without the current culture's separator.
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try {
			Test2_PlayerLogManager.AddClearData("cy", "stage1", 0.5f, 12.5f, new Vector2(1.5f, 2));
			Test2_PlayerLogManager.Save();
			Test2_PlayerLogManager.Load();
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		// This clear is the only one in memory, since DeleteAll emptied the log before it.
		var back = Assert.Single(Test2_PlayerLogManager.clearData);
		Assert.Equal(12.5f, back.time);
		Assert.Equal(new Vector2(1.5f, 2), back.lastHitGround);
	}

	[Theory]
	[InlineData(45f, 1f, 2)]   // one full clear is faster
	[InlineData(40f, 1f, 1)]   // a tie does not push the rank down
	[InlineData(10f, 0.5f, 3)] // every fuller clear ranks above, whatever its time
	public void PlayLog_ClearRank(float time, float shinchoku, int rank)
	{
		Test2_PlayerLogManager.DeleteAll();
		Test2_PlayerLogManager.AddClearData("a", "s", 1f, 40f, Vector2.zero);
		Test2_PlayerLogManager.AddClearData("b", "s", 1f, 50f, Vector2.zero);
		Test2_PlayerLogManager.AddClearData("c", "s", 0.5f, 30f, Vector2.zero);
		// The row for stage "other" is never counted, even though its 1 s time would beat every
		// row of stage "s".
		Test2_PlayerLogManager.AddClearData("d", "other", 1f, 1f, Vector2.zero);
		Assert.Equal(rank, Test2_PlayerLogManager.GetStageClearRank(time, shinchoku, "s"));
	}

	[Fact]
	public void PlayLog_OldLinesAndDeathsOnLoad()
	{
		// A clear line of neither 6 nor 8 fields is skipped.
		Test2_SaveControl.SetStr("PlayerLogManager", "DeathData,1|x,s,1,2|ClearData,2|a,s,1,20,d,m|b,s,1,10,d,m,0|PlayerData,0|");
		// The six-field clear is kept with lastHitGround at (-10000, -10000), the seven-field one
		// is dropped, and the death entry is not kept.
		Test2_PlayerLogManager.Load();

		Assert.Equal(1, Test2_PlayerLogManager.GetClearCount("s"));
		var clear = Assert.Single(Test2_PlayerLogManager.clearData);
		Assert.Equal(20f, clear.time);
		Assert.Equal(new Vector2(-10000f, -10000f), clear.lastHitGround);
		Assert.Empty(Test2_PlayerLogManager.deathData);
	}

	[Fact]
	public void Singleton_SecondComponentIsDestroyed()
	{
		Test2_PlayerLogManager first = LogScene();
		Test2_PlayerLogManager second = LogScene();
		Host.Frame();

		// Unity's == is used because a destroyed component compares equal to null while its C#
		// reference stays set.
		Assert.True(second == null);
		Assert.Same(first, Test2_PlayerLogManager.Instance);
		Assert.Equal(2, GameObject.FindObjectsOfType<Transform>().Length);
	}

	static Test2_BGMManager.BGMData Bgm(string key, float length, float start = 0f, float end = 0f)
	{
		// isAdditional is set only when an end time is given, and J04 expects "stage" to jump from
		// 70 s back to 10 s.
		return new Test2_BGMManager.BGMData { key = key, clip = new AudioClip(key, length),
			additional = new Test2_BGMManager.BGMData.AdditionalSetting { isAdditional = end > 0f, startTime = start, endTime = end },
			otherSetting = new Test2_BGMManager.BGMData.OtherSetting() };
	}

	static Test2_BGMManager MusicObject()
	{
		Test2_BGMManager m = Host.Object("BGMManager").AddComponent<Test2_BGMManager>();
		m.BGM.Add(Bgm("stage", 120f, 10f, 70f));
		m.BGM.Add(Bgm("boss", 60f));
		return m;
	}

	static Test2_ActionGameSystem StageSystem(Test2_ActionGameSystem.StageMode mode, string code = "")
	{
		// With an empty _stageCode, the stage code is taken from the loaded scene's name, as J03
		// checks with "stage2".
		Test2_ActionGameSystem sys = Host.Object("ActionGameSystem").AddComponent<Test2_ActionGameSystem>();
		sys._stageCode = code;
		sys.stageMode = mode;
		sys.gameObject.SetActive(true);
		return sys;
	}

	[Fact]
	public void J03_StageModes()
	{
		// Every load builds a practice stage and a new music object, yet after the second load
		// only the first music object remains.
		Host.SceneLoader = name => {
			StageSystem(Test2_ActionGameSystem.StageMode.Practice);
			MusicObject().gameObject.SetActive(true);
		};
		Application.LoadLevel("stage2");
		Host.Frame();
		Test2_BGMManager music = GameObject.FindObjectOfType<Test2_BGMManager>();

		Assert.True(Test2_SaveControl.IsPracticeMode());
		// Starting a practice stage saves the practice flag and leaves IsNormalMode false.
		Assert.False(Test2_SaveControl.GetBool("IsNormalMode"));
		Assert.Equal("stage2", Test2_ActionGameSystem.Instance.GetStageCode());
		Assert.True(Test2_ActionGameSystem.Instance.IsPracticeMode());

		Application.LoadLevel("stage3");
		Host.Frames(2);
		Assert.Equal("stage3", Test2_ActionGameSystem.Instance.GetStageCode());
		Assert.Same(music, Assert.Single(GameObject.FindObjectsOfType<Test2_BGMManager>()));
	}

	[Theory]
	[InlineData(false, false, false, true, false)]
	[InlineData(false, true, false, false, true)]  // a practice flag saved earlier still holds
	[InlineData(false, false, true, false, false)] // extra mode is not normal
	public void StageModes_AwakeFlags(bool practiceStage, bool savedPractice, bool savedExtra, bool normal, bool practice)
	{
		// A normal stage with nothing saved is normal and not practice. A saved practice flag
		// makes a normal stage practice and not normal. A saved extra flag alone makes it neither.
		Test2_SaveControl.SetPracticeMode(savedPractice);
		Test2_SaveControl.SetExtraMode(savedExtra);
		var sys = StageSystem(practiceStage ? Test2_ActionGameSystem.StageMode.Practice : Test2_ActionGameSystem.StageMode.Normal, "stage1");

		Assert.Equal(normal, Test2_SaveControl.GetBool("IsNormalMode"));
		Assert.Equal(practice, sys.IsPracticeMode());
		Assert.Equal("stage1", sys.GetStageCode());
	}

	[Fact]
	public void Singleton2_FindsTheObjectOrNull()
	{
		Assert.True(SingletonMonobehaviour2<Test2_ActionGameSystem>.Instance == null);
		var sys = StageSystem(Test2_ActionGameSystem.StageMode.Normal);
		Assert.Same(sys, SingletonMonobehaviour2<Test2_ActionGameSystem>.Instance);
	}

	[Fact]
	public void J04_Music()
	{
		Test2_BGMManager music = MusicObject();
		Test2_BGMSetter setter = Host.Object("BGMSetter").AddComponent<Test2_BGMSetter>();
		setter.bgmName = "stage";
		music.gameObject.SetActive(true);
		setter.gameObject.SetActive(true);
		Host.Frames(2);
		Assert.Equal("stage", Host.Played[Host.Played.Count - 1].name);
		Test2_BGMSetter quiet = Host.Object("QuietSetter").AddComponent<Test2_BGMSetter>();
		// With uwagaki false, the setter does not replace music that is already playing.
		quiet.uwagaki = false;
		quiet.bgmName = "boss";
		quiet.gameObject.SetActive(true);
		Host.Frames(2);
		Assert.Equal("stage", Host.Played[Host.Played.Count - 1].name); // no override while music plays

		GameObject player = null;
		// The loaded scene has a trigger area at the origin and a player without gravity 10 units
		// away, so moving the player to the origin enters the area.
		Host.SceneLoader = name => {
			GameObject area = Host.Object("MusicStopArea");
			area.AddComponent<BoxCollider2D>().isTrigger = true;
			area.AddComponent<Test2_HitTrigger>();
			Test2_MusicStopArea stop = area.AddComponent<Test2_MusicStopArea>();
			stop.restartBGM = "stage";
			stop.DoRestart = true;
			player = Host.Object("Player");
			player.transform.position = new Vector3(10f, 0f, 0f);
			player.AddComponent<Rigidbody2D>().gravityScale = 0f;
			player.AddComponent<BoxCollider2D>();
			area.SetActive(true);
			player.SetActive(true);
		};
		Application.LoadLevel("stage1");
		Host.Frames(2);
		AudioSource src = music.GetBGMSource();
		Assert.True(src.isPlaying);

		// 69.99 s is just before the loop end at 70, so two frames later playback is back just
		// past the loop start at 10.
		src.time = 69.99f;
		Host.Frames(2);
		Assert.InRange(src.time, 10f, 10.1f);

		player.transform.position = Vector3.zero;
		// Inside the area the music fades out: it is between full and silent after 30 frames and
		// stopped after 70.
		Host.Frames(30);
		Assert.InRange(music.GetBGMVolume(), 0.1f, 0.9f);
		Host.Frames(40);
		Assert.False(src.isPlaying);

		// Leaving the area plays "stage" again, since restartBGM names it and DoRestart is set.
		player.transform.position = new Vector3(10f, 0f, 0f);
		Host.Frames(30);
		AudioSource again = music.GetBGMSource();
		Assert.True(again.isPlaying);
		Assert.InRange(again.time, 11f, 12f);
		Assert.InRange(music.GetBGMVolume(), 0.3f, 0.7f);
	}

	[Fact]
	public void J05_TimeLimitTable()
	{
		var loader = new Test2_TimeAttackCSVLoader();
		// The text has a header row and CRLF line ends. The columns map in order to limit, bronze,
		// gold and platinum, and a stage not in the table gives null.
		loader.Load("Name,Limit,Bronze,Gold,Platinum\r\nstage1,180,120,90,60\r\nstage2,240,200,150,100\r\n");

		var data = loader.GetData("stage2");
		Assert.Equal(240f, data.limit);
		Assert.Equal(200f, data.bronze);
		Assert.Equal(150f, data.gold);
		Assert.Equal(100f, data.platinum);
		Assert.Equal(60f, loader.GetData("stage1").platinum);
		Assert.Null(loader.GetData("stage3"));
	}
}

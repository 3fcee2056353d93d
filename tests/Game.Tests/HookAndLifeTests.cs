using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Player jobs: hook, aim cursor, water and breath, death and respawn, checkpoints, coaster.
public class HookAndLifeTests
{
	// The mouse starts at the screen's centre: the pad's rest (the player stands still).
	public HookAndLifeTests() { Host.Reset(); Test2_PlayerLogManager.DeleteAll(); Host.Mouse(Centre); }

	[Fact]
	public void J16_Hook()
	{
		Stage s = Play(70);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 8, 1.2f);				// the block's side
		Host.MouseButton(0, true);
		Host.Frame();
		Assert.True(hook.IsHookSending());
		Assert.True(Until(() => hook.IsHookHitting(), 40) < 40);
		Vector3 stuck = hook.GetLeftHook().transform.position;
		Assert.InRange(stuck.x, 7.8f, 8.3f);
		Assert.True(Played("BlockHook") && Played("hookHitMin"));
		Assert.True(s.actionGameUI.hookEffect.GetComponent<CanvasRenderer>().GetAlpha() > 0.9f);
		Host.Frames(20);
		Assert.InRange(hook.GetLeftHook().transform.position.x, stuck.x - 0.1f, stuck.x + 0.1f);
		Assert.True(s.player.GetComponent<Rigidbody2D>().velocity.x > 10);	// pulled faster than a walk
		Host.MouseButton(0, false);
		Host.Frames(2);
		Assert.False(hook.IsHookSending());
		Assert.Null(GameObject.Find("Hook(Clone)"));
	}

	[Fact]
	public void J19_DeathRespawnLives()
	{
		Stage s = Play(70);
		var respawn = s.player.GetComponent<Test2_RespawnChecker>();
		Put(s, 20, 0.7f);				// at the checkpoint
		Host.Frames(5);
		Put(s, 40, 0);					// over the pit
		Until(() => respawn.IsDead());
		Assert.True(respawn.IsDead());
		Assert.Equal(4, s.player.lifePoint);
		Assert.True(Played("death"));
		Assert.False(s.player.canControl);
		Vector3 dead = respawn.GetDeadPosition();
		Assert.True(dead.x > 38 && dead.y < -15);
		Assert.Equal(dead, s.player.GetComponent<Test2_PlayerPositionGetter>().GetPlayerPosition());
		Host.Frames(65);
		Assert.False(respawn.IsDead());
		Assert.True(s.player.canControl);
		Assert.InRange(s.player.transform.position.x, 19.9f, 20.1f);
		Assert.True(s.player.transform.position.y > 0);
		Assert.Equal(4, s.player.lifePoint);
	}

	// Walks right (the mouse ahead of the player) until x passes the given line.
	static void WalkTo(Stage s, float x)
	{
		Transform p = s.player.transform;
		Until(() => {
			Host.Mouse(s.camera.WorldToScreenPoint(p.position) + new Vector3(200, 0, 0));
			return p.position.x > x;
		}, 400);
	}

	[Fact]
	public void J20_Checkpoints()
	{
		Stage s = StageScene.Build();
		GameObject fin = Area("FinalCheckPoint", 24, 1, 1, 2);
		fin.AddComponent<Test2_HitManager>();
		fin.AddComponent<AudioSource>();
		fin.AddComponent<Test2_FinalCheckPoint>().se = new AudioClip("finalSe", 1);
		GameObject setter = Host.Object("PlayerPositionSetter");
		setter.transform.position = new Vector3(60, 1, 0);
		setter.AddComponent<Test2_PlayerPositionSetter>();	// places the player in the editor only
		fin.SetActive(true);
		setter.SetActive(true);
		// With no filter, a crate that touches the checkpoint first leaves it waiting for the player.
		Object.Destroy(s.checkPoint.GetComponent<Test2_HitOR_Player>());
		GameObject crate = Obj("Crate", 20, 1.5f, 0.4f, 0.4f, true);
		crate.AddComponent<Rigidbody2D>().isKinematic = true;
		crate.SetActive(true);
		Host.Frames(70);
		crate.transform.position = new Vector3(0, 10, 0);
		Put(s, 16, 0.7f);
		WalkTo(s, 27);
		Assert.True(s.player.transform.position.x > 27);
		Assert.True(s.checkPoint.GetComponent<Animator>().GetBool("checked"));
		Assert.Equal(1, Host.Played.Count(c => c.name == "checkPoint"));
		Assert.Equal(1, Host.Played.Count(c => c.name == "finalSe"));

		s.player.GetComponent<Test2_DamageControl>().SetDamage(1);
		Host.Frames(70);
		Assert.InRange(s.player.transform.position.x, 19.9f, 20.1f);	// back at the checkpoint
		Assert.Equal(1, Host.Played.Count(c => c.name == "finalSe"));
	}

	[Fact]
	public void J17_AimCursor()
	{
		Stage s = StageScene.Build();
		Image icon = s.actionGameUI.mouseIcon.GetComponent<Image>();
		Sprite normal = icon.sprite = new Sprite();
		Sprite onGround = GameObject.Find("HitDistance").GetComponent<Test2_MouseIconChanger>().targetHitSprite = new Sprite();
		GameObject mark = Host.Object("MouseHitIcon", s.actionGameUI.transform);
		mark.AddComponent<Image>();
		Test2_MouseHitIcon hitIcon = mark.AddComponent<Test2_MouseHitIcon>();
		hitIcon.playerObject = s.player.gameObject;
		hitIcon.camera = s.camera;
		mark.SetActive(true);
		Host.Frames(70);
		Vector3 player = s.player.transform.position;

		Aim(s, 30, player.y);			// far right, past the block 8 to 10 away
		Host.Frame();
		Assert.Same(onGround, icon.sprite);
		Assert.True(mark.GetComponent<Image>().enabled);
		Vector3 hit = s.camera.ScreenToWorldPoint(mark.transform.position);
		Assert.InRange(hit.x, 7.9f, 8.1f);
		Assert.Equal(Input.mousePosition, icon.transform.position);	// free mode: on the mouse

		s.actionGameUI.mouseIcon.mode = Test2_MouseIcon.Mode.Limit;
		Host.Frame();
		Vector3 limited = s.camera.ScreenToWorldPoint(icon.transform.position) - s.player.transform.position;
		Assert.InRange(limited.magnitude, 10.4f, 10.6f);	// held at the hook's reach

		Aim(s, player.x, player.y + 8);	// straight up: open sky
		Host.Frame();
		Assert.Same(normal, icon.sprite);
		Assert.False(mark.GetComponent<Image>().enabled);

		s.timeAttackControl.Pause();		// back from a pause, the cursor is kept in the window
		s.timeAttackControl.UnsetPause();
		Host.Mouse(new Vector3(5, 590, 0));
		Host.Frame();
		Assert.Equal(new Vector3(40, 540, 0), Input.mousePosition);
	}

	[Fact]
	public void J18_WaterAndBreath()
	{
		Stage s = StageScene.Build();
		GameObject water = Obj("Water", 40, -8, 16, 12, true, "Water");
		water.AddComponent<Test2_HitOR_Player>();
		water.AddComponent<Test2_HitManager>();
		water.AddComponent<Test2_ChissokuArea>();
		GameObject bottom = Obj("PoolBottom", 40, -13, 16, 2, false, "Ground");
		water.SetActive(true);
		bottom.SetActive(true);
		Host.Frames(70);
		var inWater = s.player.GetComponent<Test2_PlayerInWater>();
		var respawn = s.player.GetComponent<Test2_RespawnChecker>();
		Test2_ChissokuUI ui = GameObject.Find("ChissokuUI").GetComponent<Test2_ChissokuUI>();
		Put(s, 40, 6);					// a dive from high above
		Until(() => inWater.IsWater);
		Assert.True(inWater.IsWater);
		float dive = Time.time;
		Assert.True(Played("waterIn") && Played("airJump"));
		Assert.NotNull(s.player.GetComponentInChildren<Test2_TobikomiAwa>());
		Assert.NotNull(Object.FindObjectOfType<Test2_MizusibukiWater>());
		Host.Frames(60);
		Assert.InRange(s.player.transform.position.y, -12.5f, -2);	// under water, on the bottom
		Assert.True(ui.textParent.activeSelf);
		Assert.InRange(ui.gageImage.fillAmount, 0.7f, 0.85f);	// breath going down
		Assert.Null(Object.FindObjectOfType<Test2_MizusibukiWater>());	// the splash is gone
		Until(() => respawn.IsDead());
		Assert.True(respawn.IsDead());	// drowned: about 5 s of breath
		Assert.InRange(Time.time - dive, 4.9f, 5.2f);	// 100 breath at 20 a second
		Assert.Equal(4, s.player.lifePoint);
		Host.Frames(65);
		Assert.False(inWater.IsWater);
		Assert.Equal(1f, ui.gageImage.fillAmount);
	}

	static GameObject Child(string name, Transform parent, float x, float y, string layer)
	{
		GameObject go = Obj(name, x, y, parent);
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	// A rail from (50, 3) sloping down to the right and a coaster set on its start, as the stage holds them.
	static Test2_CoasterMain Coaster(out GameObject rail)
	{
		rail = Child("Rail", null, 50, 3, "CoasterRail");
		rail.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(10, -1), new Vector2(20, -1) };
		rail.AddComponent<MeshFilter>();
		rail.AddComponent<Library.EditablePolygon2D.LineDrawer>();
		rail.AddComponent<Test2_CoasterController>();
		rail.AddComponent<Test2_CoasterShapeController>();
		GameObject c = Child("Coaster", null, 51, 3.6f, "Coaster");
		c.AddComponent<Rigidbody2D>();
		c.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		c.AddComponent<Test2_HitOR_CoasterRail>();
		c.AddComponent<AudioSource>().clip = new AudioClip("coasterRun", 1);
		c.AddComponent<Animator>();
		Test2_CoasterMain main = c.AddComponent<Test2_CoasterMain>();
		main.bodyCollider = c.AddComponent<Test2_HitCollider>();
		main.coasterUpdater.power = 400;
		main.onPlayerPosition = Child("OnPlayer", c.transform, 0, 1, "Coaster").transform;
		main.groundPosition = Child("GroundPosition", c.transform, 0, -0.5f, "Coaster").transform;
		main.hookPraceObject = Child("HookPrace", c.transform, 0, 0, "Coaster");
		main.playerHitTrigger = Child("PlayerHitTrigger", c.transform, 0, 0.8f, "Coaster");
		BoxCollider2D t = main.playerHitTrigger.AddComponent<BoxCollider2D>();
		t.size = new Vector2(2, 1.5f);
		t.isTrigger = true;
		main.playerHitTrigger.AddComponent<Test2_ParentTracker>().parent = c;
		GameObject foot = Child("FootTrigger", c.transform, 0, -0.5f, "Coaster");
		BoxCollider2D f = foot.AddComponent<BoxCollider2D>();
		f.size = new Vector2(1.8f, 0.4f);
		f.isTrigger = true;
		foot.AddComponent<Test2_HitOR_CoasterRail>();
		main.footTrigger = foot.AddComponent<Test2_HitTrigger>();
		for (int i = 0; i < c.transform.childCount; i++) c.transform.GetChild(i).gameObject.SetActive(true);
		rail.SetActive(true);
		c.SetActive(true);
		return main;
	}

	[Fact]
	public void J21_Coaster()
	{
		Stage s = StageScene.Build();
		GameObject rail;
		Test2_CoasterMain coaster = Coaster(out rail);
		Host.Frames(70);
		Assert.True(coaster.GetComponent<Rigidbody2D>().isKinematic);	// set on its rail, waiting
		Assert.Equal(6, rail.GetComponent<MeshFilter>().sharedMesh.vertices.Length);	// the rail drawn as a band

		Put(s, 51, 5.5f);				// the player drops onto it
		Until(() => s.player.playerMode == Test2_PlayerMain.PlayerMode.Coaster, 60);
		Assert.Equal(Test2_PlayerMain.PlayerMode.Coaster, s.player.playerMode);
		Host.Frames(40);
		Transform c = coaster.transform;
		Assert.True(c.position.x > 52);			// running down the rail
		Assert.True(coaster.GetComponent<Animator>().GetBool("running"));
		Assert.True(Played("coasterRun"));
		Assert.InRange(c.eulerAngles.z, 340f, 359.5f);	// tilting with the slope
		Assert.Equal(coaster.GetActorOnPosition().x, s.player.transform.position.x, 3);	// the player rides on it
		Assert.False(coaster.hookPraceObject.activeSelf);

		Host.Key(KeyCode.Space, true);		// jump off
		Host.Frames(3);
		Assert.Equal(Test2_PlayerMain.PlayerMode.Default, s.player.playerMode);
		Assert.True(s.player.transform.position.y > coaster.GetActorOnPosition().y);
		Assert.True(coaster.hookPraceObject.activeSelf);
		Host.Key(KeyCode.Space, false);
		Until(() => !s.player.IsAir() && s.player.transform.position.x > 60, 120);	// lands on the rail's line past the slope (y 2), not on its box (y 3)
		Assert.Equal(2.65f, s.player.transform.position.y, 1);
	}

	// A hook that meets a canceller or nothing drops with no pull and is taken back by itself.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Hook_NotStuckIsTakenBack(bool canceller)
	{
		Stage s = StageScene.Build();
		GameObject wall = Obj("NoHookPlate", 4, 4, 1, 1, false, "Ground");
		wall.AddComponent<Test2_HookCanceller>();
		wall.SetActive(canceller);
		Host.Frames(70);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 4, 4);					// up to the right, into the sky past the plate
		Host.MouseButton(0, true);
		Host.Frames(16);
		Assert.True(hook.IsHookSending());
		Assert.False(hook.IsHookHitting());
		Assert.Equal(canceller, Played("hookCancel"));
		Host.Frames(20);				// held, yet past its reach
		Assert.False(hook.IsHookSending());
	}

	// A second hook thrown into a canceller drops at once, with one cancel sound.
	[Fact]
	public void HookSecond_DropsOnACanceller()
	{
		Stage s = Play(70);
		GameObject wall = Obj("NoHookPlate", 4, 2, 1, 1, false, "Ground");
		wall.AddComponent<Test2_HookCanceller>();
		wall.SetActive(true);
		GameObject h = (GameObject)Object.Instantiate(s.hookPrefab);
		Object.DestroyImmediate(h.GetComponent<Test2_HookMain>());
		var second = h.AddComponent<Test2_HookSecondMain>();
		second.hookCenter = h.transform.FindChild("HookCenter");
		second.hookCancelSound = new AudioClip("secondCancel", 0.2f);
		second.SetValues(s.player.gameObject, s.player.gameObject, new Vector2(2.5f, 2), new Vector2(20, 0));
		Until(() => h == null, 30);
		Assert.True(h == null);
		Assert.Equal(1, Host.Played.Count(c => c.name == "secondCancel"));
	}

	// The mouse wheel reels the stuck hook's spring out or in, within its limits; a remove area takes it off.
	[Fact]
	public void Hook_WheelAndRemoveArea()
	{
		Stage s = Play(70);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 8, 1.2f);
		Host.MouseButton(0, true);
		Until(() => hook.IsHookHitting(), 40);
		var main = hook.GetLeftHook().GetComponent<Test2_HookMain>();
		Host.Axis("Mouse ScrollWheel", 1);
		Host.Frames(3);
		Assert.True(main.springDefaultLength > 2);
		Host.Frames(10);
		Assert.Equal(6f, main.springDefaultLength);
		Host.Axis("Mouse ScrollWheel", -1);
		Host.Frames(10);
		Assert.Equal(0.2f, main.springDefaultLength);
		Host.Axis("Mouse ScrollWheel", 0);

		Assert.True(hook.IsHookSending());
		GameObject area = Area("HookRemoveArea", s.player.transform.position.x, 1, 1, 2);
		area.AddComponent<Test2_HitManager>();
		area.AddComponent<Test2_HookRemoveBody>();
		area.SetActive(true);
		Host.Frames(3);
		Assert.True(Input.GetMouseButton(0));
		Assert.False(hook.IsHookSending());
	}

	// A damage under 1 does nothing; each death costs a life, shown never below 0, and the last one ends the game.
	[Fact]
	public void Life_DamageAndGameOver()
	{
		Stage s = StageScene.Build();
		GameObject life = Host.Object("LifeControl");
		Test2_LifeControl control = life.AddComponent<Test2_LifeControl>();
		control.playerMain = s.player;
		control.gameOverSceneName = "GameOver";
		control.lifeUIControl = life.AddComponent<Test2_LifeUIControl>();
		control.lifeUIControl.numText = life.AddComponent<Text>();
		life.SetActive(true);
		Host.Frames(70);
		var damage = s.player.GetComponent<Test2_DamageControl>();
		var respawn = s.player.GetComponent<Test2_RespawnChecker>();
		damage.SetDamage(0.9f);
		Host.Frame();
		Assert.False(respawn.IsDead());
		Assert.Equal("5", control.lifeUIControl.numText.text);
		for (int i = 4; i >= 0; i--) {
			damage.SetDamage(1);
			Host.Frames(2);
			damage.SetDamage(1);			// while dead: no second loss
			Host.Frames(70);
			Assert.Equal(i.ToString(), control.lifeUIControl.numText.text);
		}
		Assert.Empty(Host.LoadedLevels);
		damage.SetDamage(1);
		Host.Frames(3);
		Assert.Equal(-1, s.player.lifePoint);
		Assert.Equal("0", control.lifeUIControl.numText.text);
		Assert.Contains("GameOver", Host.LoadedLevels);
	}
}

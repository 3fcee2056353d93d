/*
 * Builds small scenes by hand and checks world components frame by frame, as the test's timings
 * read at 60 frames a second (600 frames are ten seconds in). Each test makes its objects through
 * the local Obj, which records them in made, then calls Load to switch them all on at once, so
 * components meet their fields already set. Player, Star, Hook and Rule build the pieces several
 * tests share. Only J37_BreakTheTargets uses the full stage and mouse input; the rest check state
 * and Host.Drawn or Host.Played directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

// World jobs: moving terrain, creatures, break the targets, dressing.
public class WorldTests
{
	/// <summary>
	/// Host.Reset runs before every test, and xUnit makes a new instance per test, so the host and
	/// made both start empty.
	/// </summary>
	public WorldTests() { Host.Reset(); }

	/// <summary>
	/// Objects built but not yet switched on; Load activates and then empties it.
	/// </summary>
	readonly List<GameObject> made = new List<GameObject>();

	/// <summary>
	/// Sets the world position, not the local one, so a child given (x, y) sits at that world point
	/// whatever its parent's place or scale. Inside this class this overload is the one a plain Obj
	/// call finds, not the TestScene ones.
	/// </summary>
	GameObject Obj(string name, float x, float y, GameObject parent = null)
	{
		GameObject g = Host.Object(name, parent != null ? parent.transform : null);
		g.transform.position = new Vector3(x, y, 0);
		made.Add(g);
		return g;
	}

	// A plain player body: its PlayerMain is off, so only the hit filters see it.
	GameObject Player(float x, float y, float gravity = 0)
	{
		GameObject p = Obj("Player", x, y);
		Add<Rigidbody2D>(p).gravityScale = gravity;
		Box(p, 1, 1);
		Add<Test2_PlayerMain>(p).enabled = false;
		return p;
	}

	// As a scene loads: everything built inactive, then switched on.
	void Load()
	{
		// Walks from the end, so each child, always made after its parent, is switched on before
		// that parent; the parent's activation then wakes its whole branch together.
		for (int i = made.Count - 1; i >= 0; i--) made[i].SetActive(true);
		made.Clear();
	}

	// ---------------- J34 Moving terrain ----------------

	[Fact]
	public void J34_MovingTerrain()
	{
		// Speed 1 with moveTime 2 and both waits 1: out for 2 seconds to x 2, wait 1, then back,
		// so at 1 s x is 1, at 2.5 s x is 2 (waiting), at 4.5 s x is 2 - 1.5 = 0.5.
		GameObject lift = Obj("Lift", 0, 0);
		Box(lift, 4, 1);
		var move = Add<Test2_SimpleMove>(lift);
		move.speed = new Vector2(1, 0);
		move.moveTime = 2; move.waitTimeA = 1; move.waitTimeB = 1;
		move.audioSourceStop = Add<AudioSource>(lift);
		// The clip is checked through Played after the lift's first stop at 2 seconds.
		move.stopClip = new AudioClip("liftStop", 0.5f);

		GameObject player = Player(0, 1, 1);
		GameObject foot = Obj("Foot", 0, 0.5f, player);
		Box(foot, 0.8f, 0.2f, true);
		// The foot trigger's hit manager tells GrabGround what the falling player stands on; the
		// asserts expect the player to follow the lift in x while staying at y 1.
		Add<Test2_GrabGround>(player).footCollider = Add<Test2_HitManager>(foot);
		// A lift whose start wait is longer than its move time keeps its course across each cycle's end.
		GameObject late = Obj("LateLift", 0, -5);
		var lateMove = Add<Test2_SimpleMove>(late);
		lateMove.speed = new Vector2(1, 0);
		lateMove.startWait = 1;
		lateMove.moveTime = 0.5f; lateMove.waitTimeA = 0.5f; lateMove.waitTimeB = 0.5f;
		// The late lift runs on the same clock; at 4.5 seconds it must be at x 0.5.
		Load();

		Host.Frames(60);
		Assert.Equal(1f, lift.transform.position.x, 1);
		Assert.Equal(1f, player.transform.position.x, 1);
		Host.Frames(90);
		Assert.Equal(2f, lift.transform.position.x, 1);
		Assert.Equal(2f, player.transform.position.x, 1);
		Assert.True(Played("liftStop"));
		Host.Frames(120);
		Assert.Equal(0.5f, lift.transform.position.x, 1);
		Assert.Equal(0.5f, player.transform.position.x, 1);
		Assert.Equal(1f, player.transform.position.y, 1);
		Assert.Equal(0.5f, late.transform.position.x, 1);
	}

	[Fact]
	public void Seesaw_TiltsUnderWeightAndLevelsAgain()
	{
		GameObject seesaw = Obj("Seesaw", 0, 0);
		var saw = Add<Test2_Seesaw>(seesaw);
		GameObject left = Obj("Left", -2, 0, seesaw), right = Obj("Right", 2, 0, seesaw);
		Box(left, 1, 1, true); Box(right, 1, 1, true);
		saw.leftHitManager = Add<Test2_HitManager>(left);
		saw.rightHitManager = Add<Test2_HitManager>(right);
		// The rider's box, at (2, -0.5), overlaps the right trigger, so only that side is
		// weighted.
		GameObject rider = Player(2, -0.5f);
		Load();

		Host.Frames(120);
		// DeltaAngle turns the stored 330 degrees into -30 before comparing.
		Assert.Equal(-30f, Mathf.DeltaAngle(0, seesaw.transform.eulerAngles.z), 1);
		rider.transform.position = new Vector3(20, 0, 0);
		Host.Frames(180);
		Assert.Equal(0f, Mathf.DeltaAngle(0, seesaw.transform.eulerAngles.z), 0);
	}

	[Fact]
	public void OpenBridge_OpensForThePlayerOnly()
	{
		GameObject bridge = Obj("Bridge", 0, 0);
		var open = Add<Test2_OpenBridge>(bridge);
		open.openSpeed = 10; open.closeSpeed = 10;
		GameObject sensor = Obj("Sensor", 0, 0, bridge);
		Box(sensor, 2, 2, true);
		open.playerCheckTrigger = Add<Test2_HitTrigger>(sensor);
		open.bridgeBody = Obj("Body", 3, 0, bridge);
		GameObject crate = Obj("Crate", 0, 0);
		Add<Rigidbody2D>(crate).gravityScale = 0;
		Box(crate, 1, 1);
		GameObject player = Player(10, 0);
		Load();

		// The crate overlaps the sensor first and the bridge stays shut, so a plain body does not
		// open it; the player does.
		Host.Frames(20);
		Assert.Equal(0f, open.rotate);
		crate.transform.position = new Vector3(-10, 0, 0);
		player.transform.position = Vector3.zero;
		Host.Frames(20);
		// OpenSpeed 10 reaches the full -90 within 20 frames; the body's local angle shows it
		// wrapped to 270.
		Assert.Equal(-90f, open.rotate);
		Assert.Equal(270f, open.bridgeBody.transform.localEulerAngles.z, 1);
		player.transform.position = new Vector3(10, 0, 0);
		Host.Frames(20);
		Assert.Equal(0f, open.rotate);
	}

	// ---------------- J36 Creatures ----------------

	[Fact]
	public void J36_Creatures()
	{
		GameObject kurage = Host.Prefab("Kurage");
		kurage.AddComponent<Rigidbody2D>().isKinematic = true;
		Box(kurage, 0.5f, 0.5f, true);
		kurage.AddComponent<Test2_HitOR_AreaDetecter>();
		kurage.AddComponent<Test2_Kurage>().hitDetecter = kurage.AddComponent<Test2_HitManager>();

		// Both areas share seed 7, so their five children must lie at the same places, all inside
		// the 10 by 4 box around the origin.
		GameObject[] areas = { Obj("SeaA", 0, 0), Obj("SeaB", 0, 0) };
		foreach (GameObject sea in areas)
		{
			sea.layer = LayerMask.NameToLayer("AreaDetecter");
			Box(sea, 10, 4, true);
			var area = Add<Test2_KurageArea>(sea);
			area.kuragePrefab = kurage;
			area.kurageNum = 5;
			area.randomSeed = 7;
		}
		// A robot with no sound source still animates while something touches it.
		GameObject robot = Obj("Robot", 20, 0);
		Box(robot, 2, 2, true);
		var robotAnimator = Add<Test2_RobotAnimator>(robot);
		robotAnimator.animator = Add<Animator>(robot);
		robotAnimator.hitManager = Add<Test2_HitManager>(robot);
		// The unnamed player body overlaps the robot's trigger, which is what sets the hitting
		// flag.
		Player(20, 0);
		Load();
		Host.Frames(2);
		Assert.True(robotAnimator.animator.GetBool("hitting"));

		Transform a = areas[0].transform, b = areas[1].transform;
		Assert.Equal(5, a.childCount);
		for (int i = 0; i < 5; i++)
		{
			Vector3 p = a.GetChild(i).position;
			Assert.Equal(p, b.GetChild(i).position);
			Assert.InRange(p.x, -5f, 5f);
			Assert.InRange(p.y, -2f, 2f);
		}
		Assert.NotEqual(a.GetChild(0).position, a.GetChild(1).position);

		// They drift left at 2 a second and come back in from the right edge.
		Host.Frames(360);
		// After six seconds of drift each must still be inside the area, with 0.6 of slack past
		// its left edge.
		for (int i = 0; i < 5; i++) Assert.InRange(a.GetChild(i).position.x, -5.6f, 5f);
	}

	[Fact]
	public void DengekiBox_SoundsWithItsPlatformInALaterScene()
	{
		// The box is built only after ten seconds have run.
		Host.Frames(600); // the stage is loaded ten seconds into the game
		GameObject box = Obj("Dengeki", 0, 0);
		var move = Add<Test2_SimpleMove>(box);
		move.moveTime = 1; move.waitTimeA = 1; move.waitTimeB = 1;
		var dengeki = Add<Test2_DengekiBox>(box);
		dengeki.audioSource = Add<AudioSource>(box);
		dengeki.audioSource.clip = new AudioClip("buzz", 1);
		dengeki.stopSound = new AudioClip("clunk", 0.2f);
		Load();

		// The buzz must be playing half a second in; the clunk must have played by 1.5 seconds,
		// after the one-second move ends.
		Host.Frames(30);
		Assert.True(dengeki.audioSource.isPlaying);
		Assert.True(Played("buzz"));
		Host.Frames(60);
		Assert.True(Played("clunk"));
	}

	[Fact]
	public void Moya_ShootsWhileThePlayerIsNearAndItsShotsFade()
	{
		GameObject shot = Host.Prefab("MoyaShot");
		shot.AddComponent<Test2_MoyaBullet>();
		GameObject moya = Obj("Moya", 0, 0);
		Box(moya, 6, 6, true);
		Add<Test2_HitOR_Player>(moya);
		var main = Add<Test2_MoyaMain>(moya);
		main.playerDetecter = Add<Test2_HitManager>(moya);
		main.moyaBulletPrefab = shot;
		GameObject player = Player(2, 0);
		Load();

		// With the player inside the six-unit trigger, two or three shots are made in half a
		// second, none left at the origin.
		Host.Frames(30);
		var shots = Object.FindObjectsOfType<Test2_MoyaBullet>();
		Assert.InRange(shots.Length, 2, 3);
		Assert.All(shots, b => Assert.NotEqual(Vector3.zero, b.transform.position));
		player.transform.position = new Vector3(20, 0, 0);
		// Once the player is far away, every shot must be gone within 70 frames.
		Host.Frames(70);
		Assert.Empty(Object.FindObjectsOfType<Test2_MoyaBullet>());
	}

	// ---------------- J37 Break the targets ----------------

	GameObject Star(float x, float y = 0)
	{
		// The body trigger is for the player's body, the smaller solid core for hooks.
		GameObject star = Obj("Star", x, y);
		Box(star, 1, 1, true);
		var target = Add<Test2_TargetStar>(star);
		target.bodyHitTrigger = Add<Test2_HitTrigger>(star);
		Add<Test2_TargetObject>(star);
		GameObject core = Obj("Core", x, y, star);
		Box(core, 0.5f, 0.5f);
		target.hookHitCollider = Add<Test2_HitCollider>(core);
		return star;
	}

	GameObject Hook(float x)
	{
		// A kinematic body with HookMain off: it stays where it is put and only its collider takes
		// part.
		GameObject hook = Obj("Hook", x, 0);
		Add<Rigidbody2D>(hook).isKinematic = true;
		Box(hook, 0.3f, 0.3f);
		Add<Test2_HookMain>(hook).enabled = false;
		return hook;
	}

	/// <summary>
	/// The information component is added before the rule control on the same object.
	/// </summary>
	Test2_BreakTargetRuleControl Rule(float timeLimit, params GameObject[] stars)
	{
		GameObject rule = Obj("Rule", 0, 0);
		Add<Test2_BreakTargeetInformation>(rule);
		var control = Add<Test2_BreakTargetRuleControl>(rule);
		control.targets = stars.Select(s => s.GetComponent<Test2_TargetObject>()).ToArray();
		control.timeLimit = timeLimit;
		return control;
	}

	// On the stage, played as a user would: the body breaks one star, the player's own hook the other.
	[Fact]
	public void J37_BreakTheTargets()
	{
		Stage s = StageScene.Build();
		GameObject a = Star(4, 0.7f), b = Star(20, 4);
		Rule(30, a, b);
		// The stars join made, so Load wakes them after the stage is built.
		Load();
		Host.Mouse(Centre);

		Host.Frames(30);
		// The text drawn changes from a 3 early on to the remaining count 2 by 3.5 seconds.
		Assert.Contains("3", Host.Drawn);
		Host.Frames(180);
		Assert.Contains("残りターゲット数 2", Host.Drawn);
		// The default y of 0.7 puts the player on star a at (4, 0.7).
		Put(s, 4);											// the body touches star a
		Host.Frames(5);
		Assert.False(a.activeSelf);
		Assert.Contains("残りターゲット数 1", Host.Drawn);
		Put(s, 16);
		Host.Frames(2);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 20, 4);										// the hook sticks in star b and holds it
		Host.MouseButton(0, true);
		Assert.True(Until(() => hook.IsHookHitting(), 40) < 40);
		Host.Frames(10);
		// While the hook is held in the star, the star stays; the break follows only on release.
		Assert.True(b.activeSelf);
		Host.MouseButton(0, false);							// let go, the hook leaves it
		Host.Frames(5);
		Assert.False(b.activeSelf);
		Assert.Contains("ゲームクリア！", Host.Drawn);
	}

	[Fact]
	public void TargetRule_TimesUpWhenTheStarsOutlastTheLimit()
	{
		GameObject star = Star(0);
		Rule(1, star);
		GameObject hook = Hook(0.5f); // a hook that stays on the star breaks nothing
		Load();

		// With a limit of 1, the count is still drawn at 290 frames and time up only by 310, so
		// the limit ends well after Load; the untouched star stays active.
		Host.Frames(290);
		Assert.Contains("残りターゲット数 1", Host.Drawn);
		Host.Frames(20);
		Assert.Contains("タイムアップ!", Host.Drawn);
		Assert.True(star.activeSelf);
	}

	[Fact]
	public void Barrel_BreaksUnderTheHookIntoPiecesThatVanish()
	{
		GameObject taru = Obj("Taru", 0, 0);
		Box(taru, 1, 1, true);
		var main = Add<Test2_TaruMain>(taru);
		main.trigger = Add<Test2_HitTrigger>(taru);
		var splatter = Add<Test2_PrefabSplatter>(taru);
		splatter.splatPrefab = Host.Prefab("Piece");
		splatter.splatCount = 4;
		GameObject hook = Hook(5);
		Load();

		Host.Frames(10);
		Assert.True(taru != null);
		// Moving the hook onto the barrel must destroy it within two frames and leave splatCount
		// pieces, each already moving.
		hook.transform.position = Vector3.zero;
		Host.Frames(2);
		Assert.True(taru == null);
		var pieces = Object.FindObjectsOfType<Test2_AutoDestroy>();
		Assert.Equal(4, pieces.Length);
		Assert.All(pieces, p => Assert.NotEqual(Vector2.zero, p.GetComponent<Rigidbody2D>().velocity));
		// The pieces must all be gone 62 frames later.
		Host.Frames(62);
		Assert.Empty(Object.FindObjectsOfType<Test2_AutoDestroy>());
	}

	// ---------------- J40 Dressing ----------------

	[Fact]
	public void J40_Dressing()
	{
		GameObject area = Obj("SecretArea", 0, 0);
		Box(area, 4, 4, true);
		Add<Test2_HitOR_Player>(area);
		var visible = Add<Test2_ObjectVisibleArea>(area);
		visible.hitManager = Add<Test2_HitManager>(area);
		// At 2 a second the wall reaches alpha 1 in half a second; leaving for 20 frames brings it
		// to 1 - 2 x 1/3, about 0.33.
		visible.fadeInSpeed = 2; visible.fadeOutSpeed = -2;
		var wall = Add<SpriteRenderer>(Obj("SecretWall", 0, 0));
		GameObject coin = Obj("Coin", 1, 0);
		visible.sprite = new[] { wall };
		visible.transparentMesh = new MeshRenderer[0];
		visible.enableObject = new[] { coin };

		GameObject sign = Obj("Sign", 5, 0);
		var signSprite = Add<SpriteRenderer>(sign);
		Add<Test2_SpriteOff>(sign);
		var rock = Add<MeshRenderer>(Obj("Rock", 6, 0));
		Add<Test2_MeshRendererOff>(rock.gameObject);
		// The lamp is not in made, so Load leaves it off; only the switch turns it on.
		GameObject lamp = Host.Object("Lamp");
		Add<Test2_ObjectOn>(Obj("LampSwitch", 7, 0)).gameObject = lamp;
		GameObject player = Player(-10, 0);
		Load();

		Host.Frames(2);
		Assert.False(signSprite.enabled);
		Assert.False(rock.enabled);
		Assert.True(lamp.activeSelf);
		Assert.Equal(0f, wall.color.a);
		Assert.False(coin.activeSelf);

		player.transform.position = Vector3.zero;
		Host.Frames(60);
		Assert.Equal(1f, wall.color.a);
		Assert.True(coin.activeSelf);
		player.transform.position = new Vector3(-10, 0, 0);
		Host.Frames(20);
		Assert.InRange(wall.color.a, 0.3f, 0.4f);
		Assert.False(coin.activeSelf);
	}

	[Fact]
	public void ItemRepeater_LaysOutAGridAndRebuildsOnChange()
	{
		GameObject row = Obj("Grass", 0, 0);
		var repeater = Add<Test2_ItemRepeater>(row);
		repeater.prefab = Host.Prefab("Tuft");
		repeater.width = 3; repeater.height = 2; repeater.distance = new Vector2(1, 2);
		Load();

		Host.Frame();
		Assert.Equal(6, row.transform.childCount);
		// Children are laid row by row, width first: child 5 is column 2, row 1, so (2 x 1, 1 x
		// 2).
		Assert.Equal(new Vector3(2, 2, 0), row.transform.GetChild(5).localPosition);
		repeater.width = 2;
		Host.Frame();
		Assert.Equal(4, row.transform.childCount);
		repeater.distance = new Vector2(0.5f, 1);
		Host.Frame();
		// After width 2 and spacing (0.5, 1), child 3 is column 1, row 1: (0.5, 1).
		Assert.Equal(new Vector3(0.5f, 1, 0), row.transform.GetChild(3).localPosition);
		// Sprite mode without a prefab makes nothing and leaves the grid as it is.
		repeater.repeatMode = Test2_ItemRepeater.RepeatMode.Sprite;
		repeater.prefab = null;
		Host.Frame();
		Assert.Equal(4, row.transform.childCount);
	}

	[Fact]
	public void PositionSave_KeepsAChildStillUnderAMovingParent()
	{
		GameObject cart = Obj("Cart", 0, 0);
		GameObject flag = Obj("Flag", 1, 1, cart);
		Add<Test2_PositionSave>(flag);
		Load();

		// One frame first, so the flag's place is taken before the cart moves and scales.
		Host.Frame();
		cart.transform.position = new Vector3(3, -2, 0);
		cart.transform.localScale = new Vector3(2, 2, 1);
		Host.Frame();
		Assert.Equal(new Vector3(1, 1, 0), flag.transform.position);
		Assert.Equal(Vector3.one, flag.transform.lossyScale);
	}

	[Fact]
	public void AnimationSound_PlaysOnceEachTimeTheFlagRises()
	{
		GameObject bell = Obj("Bell", 0, 0);
		Add<AudioSource>(bell).clip = new AudioClip("ding", 0.1f);
		var sound = Add<Test2_AnimationSound>(bell);
		Load();

		// Held high for three frames, the flag sounds once; dropped and raised again, it sounds a
		// second time, two in all.
		sound.playFlag = true;
		Host.Frames(3);
		sound.playFlag = false;
		Host.Frame();
		sound.playFlag = true;
		Host.Frame();
		Assert.Equal(2, Host.Played.Count(c => c.name == "ding"));
	}
}

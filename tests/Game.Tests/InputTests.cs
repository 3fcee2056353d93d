using FlickParser;
using Library;
using PlayerSpace;
using UnityEngine;
using Xunit;
using static TestScene;

// Input jobs: gestures, the touch prototype player, its control menu, the touch receiver, the pad and jump key.
public class InputTests
{
	public InputTests() { Host.Reset(); }

	static Camera MakeCamera(Vector3 at)
	{
		var go = Host.Object("Main Camera");
		go.transform.position = at;
		var cam = Add<Camera>(go);
		go.SetActive(true);
		return cam;
	}

	// Screen point of a world point through the main camera.
	static Vector3 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

	static void Press(Vector3 at, int frames = 1)
	{
		Host.Mouse(at);
		Host.MouseButton(0, true);
		Host.Frames(frames);
	}

	static void Release()
	{
		Host.MouseButton(0, false);
		Host.Frame();
	}

	// The prototype scene: camera following the player, the gesture parser, a full-screen input plane, the
	// player with its foot trigger and character jump plane, a jump button, the ground and a ceiling block.
	class Proto
	{
		public Player player;
		public FlickParserListener plane, jumpTouch, jumpButton;
	}

	static Proto BuildProto(PlayerControl.WIREMODE wire, PlayerControl.JUMPMODE jump)
	{
		var p = new Proto();
		var camGo = Host.Object("Main Camera");
		camGo.transform.position = new Vector3(0, 2, -10);
		Add<Camera>(camGo);
		Add<FlickParser.FlickParser>(Host.Object("FlickParser")).gameObject.SetActive(true);

		var ground = Host.Object("Ground");
		ground.transform.position = new Vector3(0, -1, 0);
		Box(ground, 100, 1);
		var ceiling = Host.Object("Ceiling");
		ceiling.transform.position = new Vector3(0, 6, 0);
		Box(ceiling, 100, 1);

		var wirePrefab = Host.Prefab("Wire");
		var testWire = Add<TestWire>(wirePrefab);
		Add<LineRenderer>(wirePrefab);
		var hook = Host.Object("Hook", wirePrefab.transform);
		Add<Rigidbody2D>(hook).gravityScale = 0;
		Box(hook, 0.2f, 0.2f);
		testWire.testHook = Add<TestHook>(hook);
		hook.SetActive(true);

		var playerGo = Host.Object("Player");
		playerGo.transform.position = new Vector3(0, 0.5f, 0);
		Add<Rigidbody2D>(playerGo).mass = 10;
		Box(playerGo, 1, 1);
		var sprite = Host.Object("Sprite", playerGo.transform);
		sprite.SetActive(true);
		var foot = Host.Object("Foot", playerGo.transform);
		foot.transform.localPosition = new Vector3(0, -0.5f, 0);
		var footBox = Box(foot, 0.8f, 0.2f, true);
		foot.SetActive(true);
		var jumpTouchGo = Host.Object("JumpTouchPlane", playerGo.transform);
		Box(jumpTouchGo, 1, 1, true);
		p.jumpTouch = Add<FlickParserListener>(jumpTouchGo);
		p.jumpTouch.setting.zIndex = 1;
		jumpTouchGo.SetActive(true);
		var buttonGo = Host.Object("JumpButtonPlane", camGo.transform);
		buttonGo.transform.localPosition = new Vector3(5, -4, 10);
		var buttonBox = Box(buttonGo, 1, 1, true);
		p.jumpButton = Add<FlickParserListener>(buttonGo);
		p.jumpButton.setting.zIndex = 1;
		buttonGo.SetActive(true);

		p.player = Add<Player>(playerGo);
		p.player.SpriteObject = sprite;
		p.player.WirePrefab = wirePrefab;
		p.player.triggers.footTrigger = Add<TriggerListener>(foot);
		p.player.playerControl.wireMode = wire;
		p.player.playerControl.jumpMode = jump;
		p.player.playerControl.jumpTouchPlane = p.jumpTouch;
		p.player.playerControl.jumpButtonPlane = p.jumpButton;

		var planeGo = Host.Object("InputPlane", camGo.transform);
		planeGo.transform.localPosition = new Vector3(0, 0, 10);
		var planeBox = Box(planeGo, 14, 10, true);
		p.plane = Add<FlickParserListener>(planeGo);
		Add<LineRenderer>(planeGo);
		Add<InputListener>(planeGo).player = p.player;
		planeGo.SetActive(true);
		// The layer matrix keeps the foot off the screen planes.
		Physics2D.IgnoreCollision(footBox, planeBox);
		Physics2D.IgnoreCollision(footBox, buttonBox);

		var cc = Add<CameraControl>(camGo);
		cc.playerObject = playerGo;
		cc.zure = 2;
		var menu = Add<ControlSelectGUI>(camGo);
		menu.inputListener = p.plane;
		menu.player = p.player;
		menu.jumpTouchPlane = jumpTouchGo;
		menu.jumpButtonPlane = buttonGo;

		foreach (var go in new[] { ground, ceiling, playerGo, camGo }) go.SetActive(true);
		Host.Frames(30);
		return p;
	}

	static Vector2 Pos(Proto p) { return p.player.transform.position; }

	[Fact]
	public void J07_PrototypePlayer()
	{
		var p = BuildProto(PlayerControl.WIREMODE.WIRETOGGLE, PlayerControl.JUMPMODE.CHARTOUCH);
		Assert.Equal(Player.CONTROLSTATE.GROUND, p.player.ControlState);
		Assert.Equal(0f, Pos(p).y, 1);

		// A tap on the character jumps (its jump plane is in front of the screen plane).
		Press(Screen(0, 0));
		Release();
		Assert.False(p.player.HasWire);
		Assert.True(p.player.GetComponent<Rigidbody2D>().velocity.y > 5);
		Host.Frames(90);

		// A tap up to the right on the screen shoots the wire; the hook sticks in the ceiling and pulls.
		Press(Screen(3, 5));
		Release();
		Assert.True(p.player.HasWire);
		Host.Frames(60);
		Assert.Equal(Player.CONTROLSTATE.WIRE, p.player.ControlState);
		Assert.Equal(5f, Pos(p).y, 1);
		Assert.InRange(Pos(p).x, 2.5f, 3.5f);
		Assert.Equal(Pos(p).y + 2, Camera.main.transform.position.y, 3);

		// A second tap cuts it.
		Press(Screen(-3, 5));
		Release();
		Assert.False(p.player.HasWire);
	}

	[Theory]
	[InlineData("flick")]
	[InlineData("drag")]
	[InlineData("shake")]
	[InlineData("tilt")]
	[InlineData("fall")]
	public void PrototypeRules(string kind)
	{
		var p = BuildProto(PlayerControl.WIREMODE.WIRETOGGLE, PlayerControl.JUMPMODE.GRAVITY);
		var body = p.player.GetComponent<Rigidbody2D>();
		if (kind == "flick") {
			// A quick flick to the right jumps up and to the right (clamped to 60 degrees).
			Press(Screen(0, 3), 2);
			Host.Mouse(Screen(4, 3));
			Host.Frame();
			Release();
			Assert.True(body.velocity.y > 5 && body.velocity.x > 1, "jump " + body.velocity);
			// Back on the ground, a flick to the left and a little down jumps up and to the left.
			Host.Frames(120);
			float vx = body.velocity.x;
			Press(Screen(0, 3), 2);
			Host.Mouse(Screen(-4, 2.5f));
			Host.Frame();
			Release();
			Assert.True(body.velocity.y > 5 && body.velocity.x < vx - 1, "jump " + body.velocity);
		}
		if (kind == "drag") {
			// A hold turns into a long touch; dragging then walks the player the drag's way.
			Press(Screen(0, 3), 40);
			Host.Mouse(Screen(-4, 3));
			Host.Frames(10);
			Assert.Equal(-5f, body.velocity.x, 2);
			var line = p.plane.GetComponent<LineRenderer>();
			Assert.True(line.enabled);
			Assert.Equal(4f, line.GetPosition(0).x - line.GetPosition(1).x, 2);
			Release();
			Assert.False(p.player.HasWire);
			Assert.False(line.enabled);
		}
		if (kind == "shake") {
			// At rest (1 g) nothing happens; a shake jumps.
			Host.Acceleration(new Vector3(0, -1, 0));
			Host.Frames(10);
			Assert.Equal(0f, body.velocity.y, 1);
			Host.Acceleration(new Vector3(0, -3, 0));
			Host.Frame();
			Assert.True(body.velocity.y > 5);
		}
		if (kind == "tilt") {
			p.player.playerControl.moveMode = PlayerControl.MOVEMODE.GRAVITYONLY;
			Host.Acceleration(new Vector3(0.4f, -0.9f, 0));
			Host.Frames(10);
			Assert.Equal(2f, body.velocity.x, 2);
			Assert.True(p.player.IsRightDir());
		}
		if (kind == "fall") {
			p.player.transform.position = new Vector3(5, -61, 0);
			Host.Frame();
			Assert.Equal(0f, Pos(p).x, 2);
			Assert.True(Pos(p).y > -1);
		}
	}

	[Fact]
	public void J08_ControlMenu()
	{
		var p = BuildProto(PlayerControl.WIREMODE.WIRETOGGLE, PlayerControl.JUMPMODE.CHARTOUCH);
		Assert.True(p.jumpTouch.gameObject.activeSelf);
		Assert.False(p.jumpButton.gameObject.activeSelf);
		Assert.DoesNotContain("GRABSCREEN", Host.Drawn);

		foreach (var text in new[] { "SELECT", "BUTTON", "GRAVITYONLY", "GRABSCREEN" }) {
			Host.Click(text);
			Host.Frame();
		}
		var control = p.player.playerControl;
		Assert.Contains("GRABSCREEN", Host.Drawn);
		Assert.Equal(PlayerControl.JUMPMODE.BUTTON, control.jumpMode);
		Assert.True(p.jumpButton.gameObject.activeSelf);
		Assert.False(p.jumpTouch.gameObject.activeSelf);
		Assert.Equal(PlayerControl.MOVEMODE.GRAVITYONLY, control.moveMode);
		Assert.Equal(PlayerControl.WIREMODE.GRABSCREEN, control.wireMode);
		Assert.False(p.plane.CheckTap);

		// Grabbing the screen: with only long touch listened to, a press shoots at once and the release cuts.
		Press(Screen(3, 5), 2);
		Assert.True(p.player.HasWire);
		Release();
		Assert.False(p.player.HasWire);

		p.player.transform.position = new Vector3(4, 3, 0);
		Host.Click("RESET");
		Host.Frame();
		Assert.Equal(0f, Pos(p).x, 2);
	}

	// Gesture receivers as a scene holds them: a listener on a collider, under the camera's view.
	static FlickParserListener Listener(string name, float w, float z)
	{
		var go = Host.Object(name);
		Box(go, w, w, true);
		var l = Add<FlickParserListener>(go);
		l.setting.zIndex = z;
		l.TapEvent += e => Log += name + " tap " + e.startPoint + ";";
		l.FlickEvent += e => Log += name + " flick " + e.currentPoint + ";";
		l.LongTouchStartEvent += e => Log += name + " start;";
		l.LongTouchUpdateEvent += e => Log += name + " update;";
		l.LongTouchEndEvent += e => Log += name + " end " + e.currentPoint + ";";
		go.SetActive(true);
		return l;
	}

	static string Log = "";

	static void Gestures()
	{
		Log = "";
		MakeCamera(new Vector3(0, 0, -10));
		Add<FlickParser.FlickParser>(Host.Object("Parser")).gameObject.SetActive(true);
		Listener("back", 20, 0);
		Listener("front", 2, 1).setting.checkFlick = false;
		Host.Frame();
	}

	[Fact]
	public void J06_Gestures()
	{
		Gestures();
		// A short press on the front object is its tap; a press off it is the back's.
		Press(Screen(0, 0), 3);
		Release();
		Press(Screen(3, 3), 3);
		Release();
		Assert.Equal("front tap (0.0, 0.0);back tap (3.0, 3.0);", Log);

		// A flick from the front object goes to the back one, since the front does not take flicks.
		Log = "";
		Press(Screen(0, 0), 2);
		Host.Mouse(Screen(4, 0));
		Host.Frame();
		Release();
		Assert.Equal("back flick (4.0, 0.0);", Log);

		// A held finger becomes a long touch: start, updates, end where it was lifted.
		Log = "";
		var t = new Touch { fingerId = 3, position = Screen(0, 0), deltaTime = 0.1f };
		for (int i = 0; i < 8; i++) {
			Host.Touches(t);
			Host.Frame();
		}
		Host.Touches();
		Host.Frame();
		Assert.StartsWith("front start;front update;front update;", Log);
		Assert.EndsWith("front update;front end (0.0, 0.0);", Log);
		Assert.DoesNotContain("tap", Log);

		// A later listener with a lower zIndex does not win by a higher sorting order.
		Log = "";
		Listener("decal", 1, 0).gameObject.AddComponent<SpriteRenderer>().sortingOrder = 5;
		Host.Frame();
		Press(Screen(0, 0), 3);
		Release();
		Assert.Equal("front tap (0.0, 0.0);", Log);
	}

	// The player's hook plane: a touch receiver on a collider, seen by the main camera.
	static SmartPhoneTouchReciever Receiver()
	{
		Log = "";
		MakeCamera(new Vector3(0, 0, -10));
		var go = Host.Object("HookSendPlane");
		Box(go, 4, 4, true);
		var r = Add<SmartPhoneTouchReciever>(go);
		r.TapEvent += d => Log += "tap " + d.FingerID + " " + d.Position + ";";
		r.LongTouchStartEvent += d => Log += "start " + d.FingerID + " " + d.Position + ";";
		r.LongTouchEndEvent += d => Log += "end " + d.FingerID + ";";
		go.SetActive(true);
		Host.Frame();
		return r;
	}

	[Fact]
	public void J09_TouchReceiver()
	{
		Receiver();
		Host.Mouse(Screen(1, -1));
		Host.MouseButton(0, true);
		Host.Frame();
		Assert.Equal("start -1 (1.0, -1.0);", Log);
		Host.Frames(5);
		Release();
		Assert.Equal("start -1 (1.0, -1.0);end -1;tap -1 (1.0, -1.0);", Log);

		// Off the collider nothing starts.
		Log = "";
		Press(Screen(4, 0), 3);
		Release();
		Assert.Equal("", Log);

		// The right button and a finger keep their own ids.
		Host.Mouse(Screen(0, 1));
		Host.MouseButton(1, true);
		Host.Touches(new Touch { fingerId = 7, position = Screen(-1, 0), phase = TouchPhase.Began });
		Host.Frame();
		Host.MouseButton(1, false);
		Host.Touches(new Touch { fingerId = 7, position = Screen(-1, 0), phase = TouchPhase.Ended });
		Host.Frame();
		Assert.Equal("start -2 (0.0, 1.0);start 7 (-1.0, 0.0);end -2;tap -2 (0.0, 1.0);end 7;tap 7 (-1.0, 0.0);", Log);
	}

	[Theory]
	[InlineData(10, 0f, true)]
	[InlineData(40, 0f, false)]
	[InlineData(10, 1f, false)]
	public void TapAgainstLongHold(int frames, float moveBy, bool tap)
	{
		Receiver();
		Press(Screen(0, 0), frames);
		Host.Mouse(Screen(moveBy, 0));
		Release();
		Assert.StartsWith("start -1 (0.0, 0.0);end -1;", Log);
		Assert.Equal(tap, Log.Contains("tap"));
	}

	[Fact]
	public void J10_PadAndJumpKey()
	{
		var go = Host.Object("Player");
		var acc = Add<SmartPhoneAcceleration>(go);
		go.SetActive(true);
		Host.Mouse(new Vector3(600, 450, 0));
		Host.Frame();
		Assert.Equal(new Vector2(0.5f, 0.5f), acc.GetAnalogpad());
		acc.slopeGetter.mouseCenter = new Vector2(0.75f, 0.5f);
		Assert.Equal(new Vector2(0f, 0.5f), acc.GetAnalogpad());

		Host.Frames(3);
		Host.Key(KeyCode.Space, true);
		Host.Frames(2);
		var shake = acc.GetShakeData();
		Assert.True(shake.shaking);
		Assert.Equal(1, shake.num);
		Assert.Equal(5f / 60f, shake.shakeStartTime, 4);
		Host.Key(KeyCode.Space, false);
		Host.Frame();
		Assert.False(acc.GetShakeData().shaking);
		Host.Key(KeyCode.Space, true);
		Host.Frame();
		Assert.Equal(2, acc.GetShakeData().num);
		Assert.Equal(8f / 60f, acc.GetShakeData().shakeStartTime, 4);
	}

	[Theory]
	[InlineData(800, 0, 0.5f, 0.5f, 1f, -1f)]
	[InlineData(0, 600, 0.75f, 0.25f, -1f, 1f)]
	[InlineData(100, 300, 0.25f, 0.5f, -0.25f, 0f)]
	public void PadClamps(float mx, float my, float cx, float cy, float px, float py)
	{
		var go = Host.Object("Player");
		var acc = Add<SmartPhoneAcceleration>(go);
		acc.slopeGetter.mouseCenter = new Vector2(cx, cy);
		go.SetActive(true);
		Host.Mouse(new Vector3(mx, my, 0));
		Host.Frame();
		Assert.Equal(px, acc.GetAnalogpad().x, 4);
		Assert.Equal(py, acc.GetAnalogpad().y, 4);
	}
}

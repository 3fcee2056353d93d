using UnityEngine;
using Xunit;
using static TestScene;

// Moving terrain parts: the hook-pulled block, the belt, the power line, the one-way floor, a platform reset on respawn.
public class WorldPartsTests
{
	public WorldPartsTests() { Host.Reset(); }

	static void Load(params GameObject[] all) { foreach (GameObject g in all) g.SetActive(true); }

	// The player's own hook, stuck in the block, carries it to its target while held (its friction is a
	// force like its pull); let go, the block goes back home.
	[Fact]
	public void HookMove_TheStuckHookCarriesTheBlockToItsTargetAndBack()
	{
		Stage s = Play(70);
		GameObject block = Obj("Block", 24, 3);
		block.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(block, 1, 1);
		block.AddComponent<Test2_HitOR_Hook>();
		var move = block.AddComponent<Test2_HookMove>();
		move.hitManager = block.AddComponent<Test2_HitCollider>();
		GameObject target = Obj("Target", 28, 3);
		move.targetObject = target.transform;
		Load(target, block);
		Put(s, 18);
		Host.Frames(2);
		Aim(s, 24, 3);
		Host.MouseButton(0, true);
		Host.Frames(120);
		Assert.InRange(block.transform.position.x, 27.5f, 28.5f);
		Host.MouseButton(0, false);
		Host.Frames(60);
		Assert.InRange(block.transform.position.x, 23.5f, 24.5f);
	}

	// A belt carries what stands on it, and a hook stuck on it, toward its end (x 23, less its margin).
	// The unfiltered knock-back body far away never reaches the player.
	[Fact]
	public void BeltConveyor_CarriesTheStandingPlayerAndAStuckHookToItsEnd()
	{
		Stage s = Play(70);
		GameObject belt = Obj("Belt", 20, 2);
		belt.layer = LayerMask.NameToLayer("Ground");
		belt.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-3, 0), new Vector2(3, 0) };
		belt.AddComponent<Test2_HitManager>();
		belt.AddComponent<MeshRenderer>();
		var filter = belt.AddComponent<MeshFilter>();
		belt.AddComponent<Library.EditablePolygon2D.LineDrawer>();
		belt.AddComponent<Test2_BeltConveyor>().speed = 0.02f;	// per fixed step: 1 unit a second
		GameObject knock = Obj("KnockBack", 78, 1, 2, 2, true);
		knock.AddComponent<Test2_KnockBackBody>();
		Load(belt, knock);
		Put(s, 18, 2.7f);
		Host.Frames(60);
		Assert.Equal(4, filter.sharedMesh.vertices.Length);
		Assert.Equal(19f, s.player.transform.position.x, 0);
		Host.Frames(300);
		Assert.InRange(s.player.transform.position.x, 22.8f, 23f);
		Assert.Equal(2.65f, s.player.transform.position.y, 1);

		Put(s, 12);
		Host.Frames(20);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 18, 2);
		Host.MouseButton(0, true);
		Until(() => hook.IsHookHitting(), 40);
		float stuck = hook.GetLeftHook().transform.position.x;
		Host.Frames(60);
		Assert.Equal(stuck + 1, hook.GetLeftHook().transform.position.x, 1);
		Assert.Equal(2f, hook.GetLeftHook().transform.position.y, 2);
	}

	// The hook sticks on a slanted power line where the line is, then slides down along it.
	[Fact]
	public void SuberuDenchuWire_TheStuckHookSlidesDownTheLine()
	{
		Stage s = Play(70);
		GameObject wire = Obj("DenchuWire", 0, 0);
		wire.layer = LayerMask.NameToLayer("Ground");
		wire.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		var line = wire.AddComponent<Test2_DenchuWireWire>();
		line.topPositionA = Obj("TopA", 16, 6);						// the line falls 1 in 5 to the right
		line.topPositionB = Obj("TopB", 26, 4);
		line.cellPositionA = Obj("CellA", -0.5f, 0, wire.transform);
		line.cellPositionB = Obj("CellB", 0.5f, 0, wire.transform);
		var slide = wire.AddComponent<Test2_SuberuDenchuWire>();
		slide.denchuWireWire = line;
		slide.denchuWireCollider = line.hitCollider = wire.AddComponent<Test2_HitCollider>();
		Load(line.topPositionA, line.topPositionB, line.cellPositionA, line.cellPositionB, wire);
		Put(s, 29);
		Host.Frames(2);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 23, 4.6f);
		Host.MouseButton(0, true);
		Assert.True(Until(() => hook.IsHookHitting(), 40) < 40);
		Vector3 at = hook.GetLeftHook().transform.position;
		Assert.Equal(6 - (at.x - 16) / 5, at.y, 2);
		Host.Frames(10);
		Vector3 then = hook.GetLeftHook().transform.position;
		Assert.True(then.x > at.x + 0.5f);
		Assert.Equal(6 - (then.x - 16) / 5, then.y, 2);
	}

	// A body rising through the trigger under the floor passes it; coming down, it lands on top.
	// One destroyed inside it leaves no entry behind.
	[Fact]
	public void OneWayTrigger_LetsABodyUpThroughAndCatchesItFromAbove()
	{
		GameObject floor = Obj("Floor", 0, 0);
		BoxCollider2D solid = Box(floor, 4, 0.2f);
		GameObject under = Obj("OneWay", 0, -0.6f);
		Box(under, 4, 0.8f, true);
		under.AddComponent<Test2_HitManager>();
		under.AddComponent<Test2_OneWayTrigger>().myCollider = solid;
		GameObject ball = Obj("Ball", 0, -2);
		var body = ball.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.velocity = new Vector2(0, 3);
		Box(ball, 0.5f, 0.5f);
		GameObject pebble = Obj("Pebble", 1.5f, -0.6f);
		pebble.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(pebble, 0.2f, 0.2f);
		Load(floor, under, ball, pebble);

		Host.Frames(2);
		Object.Destroy(pebble);
		Host.Frames(80);
		Assert.InRange(ball.transform.position.y, 1.5f, 2.5f);
		body.velocity = new Vector2(0, -3);
		Host.Frames(80);
		Assert.Equal(0.35f, ball.transform.position.y, 2);
	}

	// With isRespawnReset the cycle starts over at a respawn; the object's RespawnPositionReset
	// takes it home first, so it runs the same course again.
	[Fact]
	public void SimpleMove_RespawnRestartsTheCourseFromHome()
	{
		GameObject control = Obj("SceneRespawnControl", 0, 0);
		control.AddComponent<Test2_SceneRespawnControl>();
		GameObject lift = Obj("Lift", 0, 0);
		lift.AddComponent<Test2_RespawnPositionReset>();
		var move = lift.AddComponent<Test2_SimpleMove>();
		move.speed = new Vector2(1, 0);
		move.moveTime = 2; move.waitTimeA = 1; move.waitTimeB = 1;
		move.isRespawnReset = true;
		Load(control, lift);

		Host.Frames(90);
		Assert.Equal(1.5f, lift.transform.position.x, 1);
		Test2_SceneRespawnControl.Call();
		Host.Frames(60);
		Assert.Equal(1f, lift.transform.position.x, 1);
		Host.Frames(360);
		Assert.Equal(-2f, lift.transform.position.x, 1);
	}
}

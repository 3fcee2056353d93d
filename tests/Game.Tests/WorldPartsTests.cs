using UnityEngine;
using Xunit;
using static TestScene;

// Moving terrain parts: the hook-pulled block, the one-way floor, a platform reset on respawn.
public class WorldPartsTests
{
	public WorldPartsTests() { Host.Reset(); }

	static void Load(params GameObject[] all) { foreach (GameObject g in all) g.SetActive(true); }

	// Its friction is a force like its pull: it travels to the target while the hook holds it,
	// stops there, and goes back home once let go.
	[Fact]
	public void HookMove_BlockFollowsTheHookToItsTargetAndBack()
	{
		GameObject block = Obj("Block", 0, 0);
		block.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(block, 1, 1, true);
		var move = block.AddComponent<Test2_HookMove>();
		move.hitManager = block.AddComponent<Test2_HitTrigger>();
		GameObject target = Obj("Target", 5, 0);
		move.targetObject = target.transform;
		GameObject hook = Obj("Hook", 0, 0);
		Box(hook, 0.3f, 0.3f);
		Load(target, block, hook);

		for (int i = 0; i < 120; i++) { hook.transform.position = block.transform.position; Host.Frame(); }
		Assert.InRange(block.transform.position.x, 4.8f, 5.5f);
		Assert.Equal(0f, block.GetComponent<Rigidbody2D>().velocity.x, 1);
		hook.transform.position = new Vector3(50, 0, 0);
		Host.Frames(120);
		Assert.InRange(block.transform.position.x, -0.5f, 0.2f);
	}

	// A body rising through the trigger under the floor passes it; coming down, it lands on top.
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
		Load(floor, under, ball);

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

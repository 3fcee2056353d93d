/*
 * Checks the player on small stages built with Play and Obj. It covers hit managers and their
 * filters, walking on floors, ramps and walk areas, jumping, wall sliding and climbing, air
 * control and the wire swing. Input goes through the host mouse, whose x position acts as the
 * analog pad, and through key presses. Frames are then stepped and the body's velocity, position,
 * animator values and played sounds are read back. Build wipes the play log before starting a
 * stage. Settled adds the 90 frames after which the player can be steered.
 */
using UnityEngine;
using Xunit;
using static TestScene;

// Player jobs: hit detection, walk, jump, wall slide/kick/climb, air and wire control.
public class PlayerTests
{
	public PlayerTests() { Host.Reset(); }

	/// <summary>
	/// A mouse x of 800 pushes the pad right, 0 pushes it left, and the centre pushes neither way.
	/// </summary>
	static readonly Vector3 PadRight = new Vector3(800, 300), PadLeft = new Vector3(0, 300), PadNone = Centre;

	static Stage Build()
	{
		Test2_PlayerLogManager.DeleteAll();
		return Play(0);
	}

	// The stage after its opening transition, when the player has control.
	static Stage Settled()
	{
		Stage s = Build();
		Host.Frames(90);
		return s;
	}

	static Rigidbody2D Body(Stage s) { return s.player.GetComponent<Rigidbody2D>(); }

	[Fact]
	public void J11_HitDetection()
	{
		Stage s = Build();
		GameObject go = Obj("Area", 4, 1, 1, 2, true);
		go.AddComponent<Test2_HitOR_Player>();
		Test2_HitManager area = go.AddComponent<Test2_HitTrigger>();
		go.SetActive(true);
		// The gate sits on the same spot as the area, so both are crossed on the same walk.
		GameObject gate = Obj("Gate", 4, 1, 1, 2, true);			// counts the player through its trackers alone
		Test2_PlayerHitTrigger gateHits = gate.AddComponent<Test2_PlayerHitTrigger>();
		gate.SetActive(true);
		GameObject crate = Obj("Crate", 4, 1.5f, 0.5f, 0.5f, true);	// inside the gate from the start
		crate.AddComponent<Rigidbody2D>().isKinematic = true;
		crate.SetActive(true);
		Collider2D body = s.player.GetComponent<BoxCollider2D>();

		Host.Frames(2);
		Assert.False(area.IsHit || gateHits.IsHit);
		Host.Mouse(PadRight);
		bool entered = false, bodyIn = false;
		// Walks right for at most 300 frames, until x reaches 6 past both boxes. Every frame it
		// checks that each counted collider tracks back to the player.
		for (int i = 0; i < 300 && s.player.transform.position.x < 6; i++)
		{
			Host.Frame();
			bodyIn |= area.HitColliders.Contains(body);
			Assert.All(area.HitColliders, c => Assert.Same(s.player, Test2_ParentTracker.Track<Test2_PlayerMain>(c.gameObject)));
			Assert.All(gateHits.HitColliders, c => Assert.Same(s.player, c.GetComponent<Test2_ParentTracker>().parent.GetComponent<Test2_PlayerMain>()));
			entered |= gateHits.IsHit;
		}
		Assert.True(entered && bodyIn);
		Assert.True(s.player.transform.position.x >= 6);
		// After the player leaves, both sensors report no hit and no player. The crate inside the
		// gate never counted, since it does not track to a player.
		Assert.False(area.IsHit);
		Assert.Null(area.HitCollider);
		Assert.False(gateHits.IsHit);
		Assert.Null(gateHits.GetPlayerMain());
	}

	[Fact]
	public void HitManager_CountsWhatAnOrAndEveryAndAccept_AndIgnoresThroughIgnoreOR()
	{
		Stage s = Build();
		GameObject sensor = Obj("Sensor", 0, 1, 3, 3, true);
		sensor.AddComponent<Test2_HitOR_Player>();
		sensor.AddComponent<Test2_HitOR_Ground>();
		sensor.AddComponent<Test2_HitAND_IgnoreTrigger>();
		Test2_HitManager hits = sensor.AddComponent<Test2_HitManager>();
		sensor.SetActive(true);
		GameObject rock = Obj("Rock", 1, 1.5f, 0.5f, 0.5f, false, "Ground");
		GameObject mist = Obj("Mist", -1, 1.5f, 0.5f, 0.5f, true, "Ground");
		GameObject lamp = Obj("Lamp", 1, 2, 0.5f, 0.5f, false, "UI");
		foreach (GameObject go in new[] { rock, mist, lamp })
		{
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			go.SetActive(true);
		}
		Collider2D body = s.player.GetComponent<BoxCollider2D>(), foot = s.player.footCollider.GetComponent<Collider2D>();
		Host.Frames(90);

		// Ground passes one OR, the living player's solid colliders (the foot tracked to it) the other;
		// the ground trigger and the player's sensors fail the AND, the UI box every OR.
		Assert.Equal(3, hits.HitColliders.Count);
		Assert.Contains(body, hits.HitColliders);
		Assert.Contains(foot, hits.HitColliders);
		Assert.Contains(rock.GetComponent<Collider2D>(), hits.HitColliders);
		// IsIgnore separates what the filters reject outright, the ground trigger and the UI box,
		// from what simply is not counted right now.
		Assert.False(hits.IsIgnore(body));
		Assert.True(hits.IsIgnore(mist.GetComponent<Collider2D>()));
		Assert.True(hits.IsIgnore(lamp.GetComponent<Collider2D>()));

		// A dead player no longer counts, yet is not ignored: IgnoreOR still knows it.
		s.player.GetComponent<Test2_DamageControl>().SetDamage(1);
		Host.Frame();
		Assert.True(s.player.IsDead());
		Assert.DoesNotContain(body, hits.HitColliders);
		Assert.False(hits.IsIgnore(body));

		// A disabled collider stays, as Unity 5 sends no Exit for it; a destroyed one drops out.
		rock.GetComponent<Collider2D>().enabled = false;
		Host.Frame();
		Assert.True(hits.IsHit);
		Object.Destroy(rock);
		Host.Frame();
		Assert.False(hits.IsHit);
	}

	[Fact]
	public void HitTrigger_KeepsTriggersOnly_HitCollider_KeepsCollisionsOnly()
	{
		// The ground's top face is at y 0.5. The 1×1 box drops onto it and stays inside the 4×4
		// trigger zone.
		GameObject ground = Obj("Ground", 0, 0, 10, 1, false, "Ground");
		GameObject zone = Obj("Zone", 0, 1, 4, 4, true);
		GameObject box = Obj("Box", 0, 1, 1, 1, false);
		box.AddComponent<Rigidbody2D>();
		Test2_HitTrigger trigger = box.AddComponent<Test2_HitTrigger>();
		Test2_HitCollider collider = box.AddComponent<Test2_HitCollider>();
		foreach (GameObject go in new[] { ground, zone, box }) go.SetActive(true);
		Host.Frames(60);

		Assert.Equal(new[] { zone.GetComponent<Collider2D>() }, trigger.HitColliders);
		Assert.Equal(new[] { ground.GetComponent<Collider2D>() }, collider.HitColliders);
		Assert.Same(ground.GetComponent<Collider2D>(), collider.HitCollision.collider);
		// The contact point lies on that top face, y 0.5.
		Assert.Equal(0.5f, collider.CollisionData[0].hitPosition.y, 2);

		zone.SetActive(false);
		Host.Frame();
		// Turning the zone off clears only the trigger record; the ground contact remains.
		Assert.False(trigger.IsHit);
		Assert.True(collider.IsHit);
	}

	[Fact]
	public void J12_Walk()
	{
		Stage s = Settled();
		Animator animator = s.player.GetComponent<Animator>();
		Host.Mouse(PadRight);
		Host.AnimatorState(animator, "[8,2]walk_", 0);
		Host.Frames(40);
		Assert.True(Body(s).velocity.x > 5, "walks right");
		Assert.True(animator.GetFloat("velocityX") > 0);
		Assert.False(animator.GetBool("isJumping"));
		Assert.True(Played("FloorStepA") && Played("FloorStepB"), "the floor's own footsteps");

		Host.Mouse(PadNone);
		Host.Frames(40);
		Assert.True(Mathf.Abs(Body(s).velocity.x) < 0.5f, "stops");
		Host.Mouse(PadLeft);
		Host.Frames(20);
		Assert.True(Body(s).velocity.x < -1, "walks left");
		Assert.True(s.player.transform.localScale.x < 0, "faces left");
	}

	// An edge touches and holds the player by its segment: up a ramp rising 1 in 2, the foot (radius 0.25,
	// 0.4 below the player) rides on the line, and the foot trigger meets it.
	[Fact]
	public void Walk_UpASlantedEdgeRampAlongItsSurface()
	{
		Stage s = Settled();
		// The edge rises 3 over 6 from x 20, a 1-in-2 slope, then runs flat at height 3 to x 30.
		GameObject ramp = Obj("Ramp", 20, 0);
		ramp.layer = LayerMask.NameToLayer("Ground");
		ramp.AddComponent<EdgeCollider2D>().points = new[] { Vector2.zero, new Vector2(6, 3), new Vector2(10, 3) };
		ramp.SetActive(true);
		Put(s, 25);											// under the slope, inside its bounds: no touch
		Host.Frames(5);
		Assert.DoesNotContain(ramp.GetComponent<Collider2D>(), s.player.footCollider.HitColliders);
		Put(s, 16);
		Host.Mouse(PadRight);
		Until(() => s.player.transform.position.x > 23, 120);
		Vector3 at = s.player.transform.position;
		// A circle resting on a 1-in-2 slope has its centre 0.25·√1.25 above the line, the radius
		// over the slope's cosine, and the player sits 0.4 above that. At x 24: 2 + 0.4 + 0.28 =
		// 2.68.
		float onLine = (at.x - 20) / 2 + 0.4f + 0.25f * Mathf.Sqrt(1.25f);
		Assert.InRange(at.y, onLine - 0.03f, onLine + 0.03f);
		Assert.False(s.player.IsAir());
	}

	[Fact]
	public void PlayerWalkArea_WalksThePlayerAndGivesControlBackWhenTheyLeave()
	{
		Stage s = Settled();
		// The 2×2 walk area spans x from -1 to 1 around the start. The player is walked through it
		// without input and must have control back, with a zero pad, once past x 2.
		GameObject go = Obj("WalkArea", 0, 1, 2, 2, true);
		go.AddComponent<Test2_HitOR_Player>();
		Test2_PlayerWalkArea area = go.AddComponent<Test2_PlayerWalkArea>();
		area.hitManager = go.AddComponent<Test2_HitTrigger>();
		go.SetActive(true);

		Host.Frames(10);
		Assert.False(s.player.canControl);
		Assert.True(Body(s).velocity.x > 0, "walked without input");
		Until(() => s.player.transform.position.x >= 2, 120);
		Host.Frames(5);
		Assert.True(s.player.canControl);
		Assert.Equal(Vector2.zero, s.player.controledAnalogpad);
	}

	[Fact]
	public void J13_Jump()
	{
		Stage s = Settled();
		float floor = s.player.transform.position.y;
		Press(KeyCode.Space, 3);
		Assert.True(Played("jump"));
		Assert.True(Body(s).velocity.y > 4);
		Host.Frames(20);
		Assert.True(s.player.IsAir());
		float top = 0;
		for (int i = 0; i < 120 && s.player.IsAir(); i++) { Host.Frame(); top = Mathf.Max(top, s.player.transform.position.y); }
		// A tapped jump peaks between 1.5 and 2.1 above the floor and lands back at the same
		// height.
		Assert.InRange(top - floor, 1.5f, 2.1f);
		Assert.False(s.player.IsAir());
		Host.Frames(10);
		Assert.Equal(floor, s.player.transform.position.y, 2);
	}

	[Fact]
	public void Jump_HoldingGoesHigher_NoSecondJumpInTheAir()
	{
		Stage s = Settled();
		Press(KeyCode.Space, 30);
		float top = 0;
		for (int i = 0; i < 60; i++)
		{
			// The second press comes 10 frames in, in the air, and must not add another jump
			// sound.
			if (i == 10) Press(KeyCode.Space, 3);	// again, in the air
			Host.Frame();
			top = Mathf.Max(top, s.player.transform.position.y);
		}
		Assert.True(top > 3.5f, "held: higher than a tap's 2.5");
		Assert.Single(Host.Played, c => c.name == "jump");
	}

	// A wall of the ground layer from the floor up to height h, its left face at x 2.5.
	static Stage WithWall(float h)
	{
		Stage s = Build();
		// Centre x 3 and width 1 put the left face at 2.5, and centre height h/2 stands the wall
		// on y 0.
		Obj("Wall", 3, h / 2, 1, h, false, "Ground").SetActive(true);
		Host.Frames(90);
		return s;
	}

	// Walks into the wall and jumps against it.
	static void JumpAtWall(Stage s)
	{
		Host.Mouse(PadRight);
		// Stops the approach at x 2.1, close to the face, before the jump is pressed.
		Until(() => s.player.transform.position.x >= 2.1f, 120);
		Press(KeyCode.Space, 3);
	}

	[Fact]
	public void J14_WallSlideKickClimb()
	{
		Stage s = WithWall(10);
		Test2_KabeSuberiControl slide = s.player.GetComponent<Test2_KabeSuberiControl>();
		JumpAtWall(s);
		Host.Frames(60);
		Assert.True(slide.IsKabeConnecting, "clings to the wall");
		Assert.True(s.player.IsKabeHitting());
		Assert.InRange(Body(s).velocity.y, -1.5f, 0);	// slides down slowly

		Press(KeyCode.Space, 3);
		Assert.True(s.player.IsKabeJumping());
		// The kick throws the player more than 3 left and more than 10 up, facing away. After 20
		// frames the player is back past x 1.5.
		Assert.True(Body(s).velocity.x < -3 && Body(s).velocity.y > 10, "kicked up and away");
		Assert.True(Played("stepB"));
		Assert.True(s.player.transform.localScale.x < 0, "faces away from the wall");
		Host.Frames(20);
		Assert.True(s.player.transform.position.x < 1.5f);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void KabeNobori_ClimbsOverTheLedgeWhenAHookIsOut(bool rightHook)
	{
		// A 2-high wall keeps the ledge within reach of the head sensor during the slide.
		Stage s = WithWall(2);
		// A sensor above the front of the head: the climb starts when the wall ends below it.
		GameObject top = Obj("KabeNoboriCheck", 0.4f, 0.9f, 0.2f, 0.2f, true, "Default", s.player.transform);
		top.AddComponent<Test2_HitOR_Ground>();
		Test2_KabeNoboriControl climb = s.player.gameObject.AddComponent<Test2_KabeNoboriControl>();
		climb.hitManager = top.AddComponent<Test2_HitTrigger>();
		top.SetActive(true);
		Test2_SendHookAction hook = s.player.GetComponent<Test2_SendHookAction>();

		JumpAtWall(s);
		bool sent = false, climbed = false;
		for (int i = 0; i < 60 && !climbed; i++)
		{
			// The hook goes out once, on the first frame the player clings to the wall.
			if (!sent && s.player.GetComponent<Test2_KabeSuberiControl>().IsKabeConnecting)
			{
				Vector2 at = s.player.transform.position;
				if (rightHook)
					hook.SendHookRight(at, at + new Vector2(-2, 5));	// the right claw alone is out
				else {
					// Top left of the screen, aimed up and away from the wall, for the left
					// button's hook.
					Host.Mouse(new Vector3(0, 600));
					Host.MouseButton(0, true);
				}
				sent = true;
			}
			Host.Frame();
			climbed = climb.IsKabeCliming;
		}
		Assert.True(sent && climbed);
		Assert.False(hook.IsHookSending(), "the hook is taken back");
		// The climb takes the hook back and launches at least 9 up, which carries the player above
		// y 3.
		Assert.True(Body(s).velocity.y >= 9);
		float y = 0;
		for (int i = 0; i < 30; i++) { Host.Frame(); y = Mathf.Max(y, s.player.transform.position.y); }
		Assert.True(y > 3, "rises over the ledge");
	}

	[Fact]
	public void J15_AirAndWireControl()
	{
		Stage s = Settled();
		Press(KeyCode.Space, 20);
		Host.Mouse(PadRight);
		Host.Frames(30);
		float right = Body(s).velocity.x;
		Assert.True(s.player.IsAir() && right > 0.1f, "pushed right in the air");
		Host.Mouse(PadLeft);
		Host.Frames(30);
		Assert.True(s.player.IsAir() && Body(s).velocity.x < right - 0.1f, "pushed back left");

		// Each Swing call starts its own stage. The speed after pushing right must beat the speed
		// after pushing left by more than 1.
		Assert.True(Swing(PadRight) > Swing(PadLeft) + 1, "the wire swings with the pad");
	}

	// Hangs from a hook stuck under a block above the start and pushes the pad for half a second: the x speed.
	float Swing(Vector3 pad)
	{
		// Resets the host itself so it can be called twice in one test.
		Host.Reset();
		Stage s = Build();
		// The block's underside is at y 5.5, so the aim at 5.6 sticks the hook into it straight
		// above the start.
		Obj("Anchor", 3, 6, 4, 1, false, "Ground").SetActive(true);
		s.player.GetComponent<Test2_MoveWireAction>().forcePower = 300;	// as the prefab's inspector sets it
		Host.Frames(90);
		Aim(s, 3, 5.6f);
		Host.MouseButton(0, true);
		Until(() => s.player.IsWireMode(), 60);
		Assert.True(s.player.IsWireMode());
		Host.Mouse(pad);
		Host.Frames(30);
		return Body(s).velocity.x;
	}

	[Fact]
	public void MoveWireAction_FullPushLeftIsAsStrongAsRight()
	{
		GameObject go = Host.Object("Body");
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		Test2_MoveWireAction wire = go.AddComponent<Test2_MoveWireAction>();
		// No gravity and no regravity, so only AddForce moves the body. A left push after an equal
		// right push must bring the x speed back to zero.
		wire.regravityPower = 0;
		go.SetActive(true);
		Host.Frame();

		wire.AddForce(new Vector2(1, 0));
		Host.Frames(2);
		float right = body.velocity.x;
		wire.AddForce(new Vector2(-1, 0));
		Host.Frames(2);
		Assert.True(right > 0);
		Assert.Equal(0f, body.velocity.x, 5);
	}
}

using UnityEngine;
using Xunit;
using static TestScene;

// Player parts no job test reaches: the right-button hook, hook locaters and power cancellers, air pockets in water.
public class PlayerPartsTests
{
	public PlayerPartsTests() { Host.Reset(); Test2_PlayerLogManager.DeleteAll(); Host.Mouse(Centre); }

	// The right button (finger -2) throws the second hook, in the air only; it is held and let go apart from the left one.
	[Fact]
	public void Hook_RightButtonThrowsTheSecondHookInTheAirOnly()
	{
		Stage s = Play(70);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 8, 1.2f);
		Host.MouseButton(1, true);
		Host.Frames(3);
		Assert.False(hook.IsHookSending(), "not from the ground");
		Host.MouseButton(1, false);
		Press(KeyCode.Space, 10);
		Assert.True(s.player.IsAir());

		Aim(s, 8, 0.8f);
		Host.MouseButton(1, true);
		Host.Frame();
		Assert.True(hook.CanRemoveHookRight() && !hook.CanRemoveHookLeft());
		Until(() => hook.HasWireOpponentRight(), 40);
		Assert.True(s.player.IsWireMode());
		Assert.InRange(hook.GetRightHook().transform.position.x, 7.8f, 8.3f);
		Host.MouseButton(0, true);
		Host.MouseButton(0, false);
		Host.Frames(2);
		Assert.True(hook.HasWireOpponentRight(), "the left button leaves it");
		Host.MouseButton(1, false);
		Host.Frames(2);
		Assert.False(hook.IsHookSending());
	}

	// A locater puts the hook's centre on its point; a power canceller keeps the struck body from being pulled.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Hook_LocaterPlacesIt_PowerCancellerKeepsTheBodyStill(bool canceller)
	{
		Stage s = StageScene.Build();
		GameObject crate = Obj("Crate", 5, 4, 1, 1, false, "Ground");
		crate.AddComponent<Rigidbody2D>().gravityScale = 0;
		if (canceller) crate.AddComponent<Test2_HookPowerCanceller>();
		GameObject point = Host.Object("Point", crate.transform);
		point.transform.localPosition = new Vector3(0, 0.3f, 0);
		crate.AddComponent<Test2_HookLocater>().locatePosition = point.transform;
		point.SetActive(true);
		crate.SetActive(true);
		Host.Frames(70);
		var hook = s.player.GetComponent<Test2_SendHookAction>();
		Aim(s, 5, 4);
		Host.MouseButton(0, true);
		Until(() => hook.IsHookHitting(), 40);
		Assert.True(hook.IsHookHitting());
		Vector3 centre = hook.GetLeftHook().GetComponent<Test2_HookMain>().hookCenter.position;
		Assert.Equal(5f, centre.x, 1);
		Assert.Equal(4.3f, centre.y, 1);
		Host.Frames(10);
		Assert.Equal(canceller, crate.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
	}

	// An air pocket keeps the breath full; one that is not water movement (isWaterMove off) ends the swimming too.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void NotChissokuArea_KeepsTheBreath(bool waterMove)
	{
		Stage s = StageScene.Build();
		GameObject water = Obj("Water", 40, -8, 16, 12, true, "Water");
		water.AddComponent<Test2_HitOR_Player>();
		water.AddComponent<Test2_HitManager>();
		water.AddComponent<Test2_ChissokuArea>();
		GameObject pocket = Obj("AirPocket", 34, -10, 4, 4, true, "Water");
		pocket.AddComponent<Test2_HitOR_Player>();
		pocket.AddComponent<Test2_HitManager>();
		pocket.AddComponent<Test2_NotChissokuArea>().isWaterMove = waterMove;
		GameObject bottom = Obj("PoolBottom", 40, -13, 16, 2, false, "Ground");
		foreach (GameObject go in new[] { water, pocket, bottom }) go.SetActive(true);
		Host.Frames(70);
		var inWater = s.player.GetComponent<Test2_PlayerInWater>();
		var gage = GameObject.Find("ChissokuUI").GetComponent<Test2_ChissokuUI>().gageImage;
		s.player.transform.position = new Vector3(34, -11, 0);
		Host.Frames(120);
		Assert.Equal(waterMove, inWater.IsWater);
		Assert.Equal(1f, gage.fillAmount);
		s.player.transform.position = new Vector3(44, -11, 0);	// out of the pocket, still under water
		Host.Frames(60);
		Assert.True(inWater.IsWater);
		Assert.True(gage.fillAmount < 0.9f);
	}
}

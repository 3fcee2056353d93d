using UnityEngine;
using Xunit;

// System jobs: save data, play log, stage modes, music, the time-limit table.
public class SystemTests
{
	public SystemTests() { Host.Reset(); }

	[Fact]
	public void J05_TimeLimitTable()
	{
		var loader = new Test2_TimeAttackCSVLoader();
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

using System;
using System.IO;
using Xunit;

// The start: the example plays one stage from scripted input to its clear result.
public class StartTests
{
	public StartTests() { Host.Reset(); }

	[Fact]
	public void J00_Start()
	{
		Test2_PlayerLogManager.DeleteAll();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Program.Main(); } finally { Console.SetOut(console); }

		string run = output.ToString();
		Assert.Contains("mode=ACTION", run);
		Assert.Contains("mode=CLEAR_RESULT", run);
		Assert.Matches(@"clear time \d\d:\d\d'\d\d", run);
		Assert.Matches(@"rank [SABC]", run);
		Assert.Matches(@"ranking 1: \d\d:\d\d'\d\d", run);
		Assert.DoesNotContain("ranking 2", run);
	}
}

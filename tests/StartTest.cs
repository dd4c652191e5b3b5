using System;
using System.IO;
using Xunit;

// The start runs the PVE battle: the units and the first wave spawn, the player's tap summons, the units fight, the
// second wave follows the first, and the battle ends in a result.
public class StartTest : GameTest
{
	[Fact]
	public void TheExampleRunsTheBattleAndPrintsWhatHappens()
	{
		// Console output is captured and restored in finally, so a failing run never leaves later
		// tests writing into this StringWriter.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			Program.Main(new string[0]);
		} finally {
			Console.SetOut(console);
		}

		string text = output.ToString();
		Assert.Contains("ally Hero_Hero1 spawned", text);
		Assert.Contains("enemy U01 spawned", text);
		Assert.Contains("enemy Summon_01_M01 spawned", text);
		Assert.Contains("the player taps the first summon button", text);
		Assert.Contains("ally Summon_04_G01 spawned", text);
		Assert.Contains("Summon_01_M01 dies", text);
		Assert.Contains("enemy Summon_03_M01 spawned", text);
		Assert.Contains("the battle ended: Win", text);
		// The run must not print any error line.
		Assert.DoesNotContain("error:", text);
	}
}

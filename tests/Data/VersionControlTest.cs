using System;
using System.IO;
using UnityEngine;
using Xunit;

// VersionControl compares the version the game ran with last time and this run's.
public class VersionControlTest : GameTest
{
	[Fact]
	public void ComparesTheLastRunsVersionWithThisOne()
	{
		// The last version goes into PlayerPrefs before the game starts, so this run sees a
		// change.
		PlayerPrefs.SetString("LastVersion", "v0.9.3 (a)");
		StartGame();
		VersionControl control = new GameObject("VersionControl").AddComponent<VersionControl>();
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		// The log is read from console output, with Debug on for this one step only.
		UnityEngine.Debug.enabled = true;
		Engine.Step();
		UnityEngine.Debug.enabled = false;
		Console.SetOut(console);

		Assert.Contains("v0.9.3 (a) v1.0.0 (a)", log.ToString());
		Assert.Contains("IsVersionUpdate True", log.ToString());
		Assert.True(Get<bool>(control, "endVersionControl"));

		Engine.Reset();
		StartGame();
		Assert.Equal("v1.0.0 (a)", Manager.UserProfileManager.LastVersion);
		// After the restart, this run's version is the last one, so there is no update; an older
		// version than the last is not an update either.
		Assert.False(control.IsVersionUpdate(Manager.UserProfileManager.LastVersion, Manager.Version));
		Assert.False(control.IsVersionUpdate("v2.0.0 (a)", "v1.5.0 (a)"));
		Assert.False(control.IsVersionUpdate("v1.2.0 (a)", "v1.1.5 (a)"));
	}
}

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The level-selection state's actions: SelectLevel counts the levels and clears the choice, LoadGameLevel finds the
// profile manager on its target.
public class LevelSelectionTest : GameTest
{
	[Fact]
	public void SelectLevelAndLoadGameLevelSetUpOnEntering()
	{
		GameObject game = StartGame();
		SelectLevel select = new SelectLevel();
		// Reset gives both actions their default fields before the state is entered.
		select.Reset();
		LoadGameLevel load = new LoadGameLevel();
		load.Reset();
		// The profile manager the assertion expects is the one on this game object.
		load.userProfileMgrObject = new FsmOwnerDefault { gameObject = game };
		new GameObject("LevelSelect").AddComponent<PlayMakerFSM>().AddState("Select", select, load);

		// One step enters the state and runs both actions.
		Engine.Step();

		Assert.Equal(20, Get<int>(select, "totalLevel"));
		Assert.Equal(-1, Get<int>(select, "lastTouchLevel"));
		Assert.Same(Manager.UserProfileManager, Get<UserProfileManager>(load, "userProfileMgr"));
	}
}

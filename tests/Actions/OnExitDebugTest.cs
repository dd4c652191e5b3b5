using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// OnExitDebug sends its event when its state is left; the state entered next takes it.
public class OnExitDebugTest : GameTest
{
	[Fact]
	public void LeavingTheStateSendsItsEvent()
	{
		PlayMakerFSM fsm = new GameObject("Hero").AddComponent<PlayMakerFSM>();
		OnExitDebug debug = new OnExitDebug();
		debug.sendEvent = Event("NEXT");
		fsm.AddState("Idle", debug).AddTransition("VICTORY", "Victory");
		fsm.AddState("Victory").AddTransition("NEXT", "Dance");
		fsm.AddState("Dance");
		Engine.Step();

		fsm.SendEvent("VICTORY");

		// VICTORY takes Idle to Victory, and the NEXT sent on leaving Idle then moves Victory on
		// to Dance.
		Assert.Equal("Dance", fsm.Fsm.ActiveState.Name);
	}
}

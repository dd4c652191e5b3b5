/*
 * Builds one unit with a two-clip exSpriteAnimation and a three-state machine whose first two
 * states each play a clip; each state moves on when its action raises the loop or finish event.
 * The test then checks the active state and the playing clip at each stage of the run.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// PlaySpriteAnimation in a unit's FSM plays its sprite clip and sends the loop and finish events.
public class PlaySpriteAnimationTest : GameTest
{
	/// <summary>
	/// Reset is called before any field is set, so it cannot overwrite them. A null event name
	/// leaves that event null.
	/// </summary>
	static PlaySpriteAnimation Play(string clip, string finishEvent, string loopEvent)
	{
		PlaySpriteAnimation action = new PlaySpriteAnimation();
		action.Reset();
		action.animName = clip;
		action.finishEvent = finishEvent == null ? null : Event(finishEvent);
		action.loopEvent = loopEvent == null ? null : Event(loopEvent);
		return action;
	}

	[Fact]
	public void ALoopingClipSendsItsLoopEventAndAClampedClipItsFinishEvent()
	{
		GameObject unit = Engine.Build("Unit\n\t+exSpriteAnimation animations=walk:0.5:Loop;die:0.1:ClampForever");
		exSpriteAnimation sprite = unit.GetComponent<exSpriteAnimation>();
		PlayMakerFSM fsm = unit.AddComponent<PlayMakerFSM>();
		PlaySpriteAnimation walk = Play("walk", null, "LOOPED");
		// This makes the walk clip stop when Walk is left, before Die starts its own clip.
		walk.stopOnExit = true;
		fsm.AddState("Walk", walk).AddTransition("LOOPED", "Die");
		fsm.AddState("Die", Play("die", "DEAD", null)).AddTransition("DEAD", "Gone");
		fsm.AddState("Gone");

		Engine.Run(20);
		Assert.Equal("Walk", fsm.Fsm.ActiveState.Name);
		Assert.True(sprite.IsPlaying("walk"));

		Engine.Run(8);
		Assert.Equal("Die", fsm.Fsm.ActiveState.Name);
		Assert.True(sprite.IsPlaying("die"));

		Engine.Run(8);
		Assert.Equal("Gone", fsm.Fsm.ActiveState.Name);
	}
}

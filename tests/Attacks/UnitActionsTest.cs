using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// J30: the unit actions, run by a PlayMakerFSM on a unit (PlaySpriteAnimation and OnExitDebug: tests/Actions).
public class UnitActionsTest : GameTest
{
	[Fact]
	public void AUnitsMachineTurnsItShowsItsStateAndChecksItsTargets()
	{
		Engine.Build("GameCore\n\t+EnvManager enabled=false").GetComponent<EnvManager>().BgBound = new Rect(-20, 0, 10, 5);
		GameObject spark = Engine.Build("Spark");
		Character hero = Fighters.Unit("Hero", "3,1,0", UnitOwner.Player, "\t\t+Animation animations=Idle:1:Loop;Half:1:Loop\n\t\t+Renderer\n\t\t+MeleeAttack\n\t\tColliders\n");
		GameObject go = hero.gameObject;
		Character portal = Fighters.Unit("Portal", "9,0,0", UnitOwner.Enemy, "\t\tIdle\n\t\tHalf\n");
		GameObject idle = portal.transform.Find("Idle").gameObject, half = portal.transform.Find("Half").gameObject;

		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		SetMoveDirection left = new SetMoveDirection();
		left.moveDirection = Character.Direction.Left;
		fsm.AddState("Turn", left, new RefreshCharacterDirection()).AddTransition("SHOW", "Show");
		ShowEffect show = new ShowEffect();
		show.effect = spark;
		show.position = new Vector2(1, 2);
		SetUnitVisibility hide = new SetUnitVisibility();
		hide.visible = false;
		fsm.AddState("Show", show, hide, new UpdateAppearance()).AddTransition("CHECK", "Check");
		CheckFakeHeroTarget check = new CheckFakeHeroTarget();
		check.goForwardEvent = Event("FORWARD");
		fsm.AddState("Check", check).AddTransition("FORWARD", "Forward");
		fsm.AddState("Forward");
		UpdateEnemyPortalAppearance looks = new UpdateEnemyPortalAppearance();
		looks.idleGameObject = idle;
		looks.halfGameObject = half;
		portal.gameObject.AddComponent<PlayMakerFSM>().AddState("Stand", looks);

		Engine.Step();
		Assert.Equal(Character.Direction.Left, hero.MoveDirection);
		Assert.Equal(-1, go.transform.localScale.x);
		Assert.Equal(1, go.transform.Find("Colliders").localScale.x);
		Assert.True(idle.active && !half.active);

		fsm.SendEvent("SHOW");
		hero.Hp = portal.Hp = 40;
		Engine.Step();
		Assert.Equal(new Vector3(4, 3, -8), GameObject.Find("Spark(Clone)").transform.position);
		Assert.False(go.renderer.enabled);
		Assert.True(go.animation.IsPlaying("Half"));
		Assert.Equal("Half", hero.LastAnimationName);
		Assert.True(half.active && !idle.active);

		fsm.SendEvent("CHECK");
		Engine.Step();
		Assert.Equal("Forward", fsm.Fsm.ActiveState.Name);
	}
}

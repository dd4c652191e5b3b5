/*
 * Each test builds a battle with real prefabs and drives the units' own machines through the
 * engine. It then reads the state name, facing, scale, position or life. Some tests change the
 * setup first: they set life directly, deal overwhelming damage, add a transition to a portal
 * state, or place units in front of or behind the fake hero.
 */
using UnityEngine;
using Xunit;

// The unit actions, run by the state machines of the game's unit prefabs (PlaySpriteAnimation and OnExitDebug alone:
// tests/Actions); then the rules the machines rest on: a dead unit stops, a unit stays inside the map.
public class UnitActionsTest : GameTest
{
	[Fact]
	public void WalkersWalkTurnTowardsTheOtherSideAttackInRangeAndStopWhenDead()
	{
		StartGame();
		BattleScene.Build();
		Character ally = Spawn("G01", 14, UnitOwner.Player), enemy = Spawn("M01", 19, UnitOwner.Enemy);

		Engine.Run(10);
		// The Colliders child's lossyScale follows the unit's localScale sign, so the hit boxes
		// turn with the unit. 1 faces right and -1 faces left.
		Assert.Equal(new object[] { "Walk", Character.Direction.Right, 1f, 1f }, new object[] { State(ally), ally.MoveDirection, ally.transform.localScale.x, ally.transform.Find("Colliders").lossyScale.x });
		Assert.Equal(new object[] { "Walk", Character.Direction.Left, -1f, -1f }, new object[] { State(enemy), enemy.MoveDirection, enemy.transform.localScale.x, enemy.transform.Find("Colliders").lossyScale.x });
		// The parent transform moves, not the unit itself: the ally moves right from 14 and the
		// enemy moves left from 19.
		Assert.True(ally.transform.parent.position.x > 14 && enemy.transform.parent.position.x < 19);

		Engine.Run(60);
		Assert.Equal(new object[] { "Attack", Character.Direction.None, true }, new object[] { State(enemy), enemy.MoveDirection, enemy.GetComponent<exSpriteAnimation>().IsPlaying("attack") });

		// Steps until the enemy's attack first lands on the ally's 120 life.
		while (ally.Hp == 120) {
			Engine.Step();
		}
		enemy.DealDamage(10000f);
		Assert.Equal("Dead", State(enemy));
		float life = ally.Hp;
		Engine.Run(80);
		// After 80 more steps the ally's life is unchanged, so the dead enemy no longer attacks,
		// and the ally has gone back to Walk.
		Assert.Equal(new object[] { life, "Walk" }, new object[] { ally.Hp, State(ally) });
	}

	[Fact]
	public void PortalsShowTheirLifeAndGoOnGoToHell()
	{
		StartGame();
		BattleScene.Build();
		Character home = Units().HomePortal, portal = Units().EnemyPortal;
		GameObject idle = portal.transform.Find("Idle").gameObject, half = portal.transform.Find("Half").gameObject;
		Engine.Step();
		// At full life the portal shows its Idle child and the home portal plays its Idle
		// animation.
		Assert.True(idle.active && !half.active && home.animation.IsPlaying("Idle"));

		// Setting life to 100 directly, without damage, is enough to switch both portals to their
		// Half look on the next step.
		home.Hp = portal.Hp = 100;
		Engine.Step();
		Assert.True(half.active && !idle.active && home.animation.IsPlaying("Half"));
		Assert.Equal("Half", home.LastAnimationName);

		portal.DealDamage(10000f);
		Engine.Step();
		// The explosion appears at this fixed point for the enemy portal.
		Assert.Equal(new Vector3(25, 4.5f, -8), GameObject.Find("Explosion(Clone)").transform.position);
		Assert.False(half.renderer.enabled);
	}

	// A state that waits for the portal's explosion and hiding to finish: on leaving it, the portal shows again.
	[Fact]
	public void ThePortalsDestroyedActionsFinishAndTheHidingEndsWithTheState()
	{
		StartGame();
		BattleScene.Build();
		Character portal = Units().EnemyPortal;
		// States[1] is the portal machine's second state. The FINISHED transition added to it lets
		// the test see its actions finish, because the machine then moves to Alive.
		portal.Fsm.Fsm.States[1].AddTransition("FINISHED", "Alive");
		Engine.Step();
		portal.Fsm.SendEvent("GO_TO_HELL");
		// The portal is visible again once the state has been left.
		Assert.Equal(new object[] { "Alive", true }, new object[] { State(portal), portal.IsVisible });
	}

	[Fact]
	public void TheFakeHeroGoesForwardTurnsBackToAUnitBehindAndAttacksInRange()
	{
		StartGame();
		FakePvp();
		BattleScene.Build();
		Hero fake = Units().SummonedEnemyHero;
		Engine.Run(5);
		Assert.Equal("Forward", State(fake));
		// The fake hero belongs to the enemy side, so going forward means x falls below 26.5.
		Assert.True(fake.transform.position.x < 26.5f);

		// A unit 2 ahead on x is behind a hero moving left, and the fake hero turns back towards
		// it.
		Spawn("G01", fake.transform.position.x + 2, UnitOwner.Player);
		Engine.Run(2);
		Assert.Equal("Backward", State(fake));

		Spawn("G03", fake.transform.position.x - 2, UnitOwner.Player);
		// The loop waits up to 100 steps for the fake hero to reach Attack.
		for (int i = 0; i < 100 && State(fake) != "Attack"; i++) {
			Engine.Step();
		}
		Assert.Equal("Attack", State(fake));
	}

	[Fact]
	public void TheHeroStopsAtTheEndOfTheMap()
	{
		StartGame();
		BattleScene.Build();
		Hero hero = Units().SummonedHero;
		// The hero starts near the right end and the right arrow is held, so the assert reads the
		// map's stop point, 29.
		hero.transform.parent.position = new Vector3(28, 0, 0);

		GameObject.Find("UI/Right").SendMessage("OnPress", true);
		Engine.Run(50);

		Assert.Equal(29, hero.transform.position.x);
	}
}

/*
 * Each test starts the game, builds the battle scene and spawns units at set x positions with a
 * side. It runs the engine for fixed counts, then checks health, state names or the shot object.
 * The expected numbers come from the prefabs' data: M04 has 900 life, G01 has 120 life and deals
 * 10 per hit.
 */
using System.Collections;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The attacks of the units that UnitManager spawns from the game's prefabs hit what their machines bring in range or
// fire ammo, on their clips' events; the combo actions; then the rules: melee splits its power, ranged hits the closest,
// each side's shots, a special attack's damage.
public class AttackTest : GameTest
{
	[Fact]
	public void MeleeAndPowerAttacksHitTheOpposingUnitInRange()
	{
		StartGame();
		BattleScene.Build();
		Character ally = Spawn("G01", 14, UnitOwner.Player), boss = Spawn("M04", 19, UnitOwner.Enemy);

		Engine.Run(80);
		Assert.Equal(new[] { "Attack", "Attack" }, new[] { State(ally), State(boss) });
		Engine.Run(140);

		// Two hits of G01's 10 leave 880. Two rounds of 30 + 30 from the boss take the ally from
		// 120 to 0, and the boss walks on once it has no target.
		Assert.Equal(900 - 2 * 10, boss.Hp);
		Assert.Equal(120 - 2 * (30 + 30), ally.Hp);
		Assert.Equal("Walk", State(boss));
	}

	[Fact]
	public void MeleeSplitsItsPowerAmongItsTargetsAndRangedHitsTheClosest()
	{
		StartGame();
		BattleScene.Build();
		Spawn("G01", 10, UnitOwner.Player);
		Spawn("Hero1", 20, UnitOwner.Player);
		Character[] enemies = { Spawn("M04", 13, UnitOwner.Enemy), Spawn("M04", 13, UnitOwner.Enemy), Spawn("M04", 22.5f, UnitOwner.Enemy), Spawn("M04", 24.5f, UnitOwner.Enemy) };

		Engine.Run(60);

		// G01's 10 is split over the two M04s standing together, 5 each, leaving 895 apiece.
		// Hero1's shot takes 30 from the closer enemy at 22.5 and leaves the one at 24.5 at 900.
		Assert.Equal(new float[] { 895, 895, 870, 900 }, new[] { enemies[0].Hp, enemies[1].Hp, enemies[2].Hp, enemies[3].Hp });
	}

	// (The player's side: AmmoTest.)
	[Fact]
	public void TheEnemySideShootsTowardsThePlayerOnItsOwnLayer()
	{
		StartGame();
		FakePvp();
		BattleScene.Build();
		Character ally = Spawn("G01", 12, UnitOwner.Player), enemy = Spawn("G02", 16, UnitOwner.Enemy);

		Engine.Run(20);

		Bullet arrow = Object.FindObjectOfType<Bullet>();
		// The enemy side's shot flies left on layer 11 with its sprite mirrored. AmmoTest expects
		// layer 9 for the player's side.
		Assert.Equal(new object[] { Character.Direction.Left, 11, -1f }, new object[] { arrow.FlyingDirection, arrow.gameObject.layer, arrow.transform.localScale.x });
		Engine.Run(30);
		// Exactly one arrow has landed on the ally by now.
		Assert.Equal(ally.MaxHp - enemy.AttackDamage, ally.Hp);
	}

	[Fact]
	public void TheComboActionsAdvanceTheComboRoundAndResetIt()
	{
		StartGame();
		BattleScene.Build();
		Character unit = Spawn("M04", 20, UnitOwner.Enemy);
		MeleeAttack melee = unit.GetComponent<MeleeAttack>();
		// Set writes the private field, so the combo round has length 2.
		Set(melee, "numberOfCombo", 2);
		PlayMakerFSM fsm = unit.gameObject.AddComponent<PlayMakerFSM>();
		fsm.AddState("A", new AccumulateMeleeCombo(), new AccumulateRangedCombo()).AddTransition("HIT", "B").AddTransition("RESET", "Reset");
		fsm.AddState("B", new AccumulateMeleeCombo()).AddTransition("HIT", "A");
		fsm.AddState("Reset", new ResetMeleeCombo(), new ResetRangedCombo()).AddTransition("FINISHED", "Done");
		fsm.AddState("Done");
		Engine.Step();

		fsm.SendEvent("HIT");
		// A's accumulation runs on the first step and B's on this event. The asserted 0, then 1
		// after returning to A, show the count coming back to 0 at numberOfCombo.
		Assert.Equal(0, Get<int>(melee, "currentCombo"));
		fsm.SendEvent("HIT");
		Assert.Equal(1, Get<int>(melee, "currentCombo"));
		fsm.SendEvent("RESET");
		Assert.Equal(0, Get<int>(melee, "currentCombo"));
		// The reset state's FINISHED transition was taken, so both reset actions finished as soon
		// as the state was entered.
		Assert.Equal("Done", fsm.Fsm.ActiveState.Name);
	}

	// SP22 of Hero2, at level 2: two hits of damage1 (60), then the missile whose explosion deals damage2 (140).
	[Fact]
	public void ASpecialAttackDealsItsLevelsDamageForEachHit()
	{
		StartGame();
		Manager.UserProfileManager.SetSelectedHero("Hero2");
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.SelectedSP.Add("SP22");
		profile.SPLevel["SP22"] = new ObjectLevelDefinition("2", new Hashtable());
		BattleScene.Build();
		// The boss is placed at 2.9, in reach of the hero's special attack.
		Character boss = Spawn("M04", 2.9f, UnitOwner.Enemy);
		Engine.Step();

		Units().SummonedHero.Fsm.SendEvent("SP22");
		Engine.Run(40);
		// Two hits of 60 take 900 down to 780.
		Assert.Equal(900 - 2 * 60, boss.Hp);
		// The loop waits up to 30 steps for the missile's Blast to appear.
		for (int i = 0; i < 30 && GameObject.Find("Blast(Clone)") == null; i++) {
			Engine.Step();
		}
		Assert.Equal(140, GameObject.Find("Blast(Clone)").GetComponent<Ammo>().AttackPower);
	}
}

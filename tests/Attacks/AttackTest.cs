using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// J28: the four attacks hit the opposing units in their range or fire ammo when animation events call them by name; the
// combo actions; then the rules of the attacks.
public class AttackTest : GameTest
{
	const string Arrow = "Arrow\n\t+Rigidbody\n\t+BoxCollider isTrigger=true size=0.2,0.2,1\n\t+Bullet speed=20";

	[Fact]
	public void TheAttacksHitAndShootOnTheirAnimationEvents()
	{
		GameObject[] arrow = { Fighters.Prefab(Arrow) };
		Character hero = Fighters.Unit("Hero", "0,0,0", UnitOwner.Player,
			"\t\t+Animation clip=attack:1:0.1=DoMeleeDamage:0.2=DoPowerDamage:0.3=DoRangedDamage:0.4=FireShot:0.5=FireTargetedShot:0.6=FirePowerShot\n" +
			"\t\t+MeleeAttack range=@Unit/Range\n\t\t+PowerAttack range=@Unit/Range startPositions=-1,0\n\t\t+RangedAttack range=@Unit/Range startPositions=-1,0\n" + Fighters.Range +
			"\t\tSpecial\n\t\t\t+Animation clip=special:1:0.7=DoMeleeDamage:0.8=FireShot\n\t\t\t+SpecialAttack range=@Unit/Range startPositions=-1,0\n");
		Set(hero.GetComponent<PowerAttack>(), "bulletPrefabs", arrow);
		Set(hero.GetComponent<RangedAttack>(), "bulletPrefabs", arrow);
		Set(hero.GetComponentInChildren<SpecialAttack>(), "bulletPrefabs", arrow);
		Character enemy = Fighters.Unit("Enemy", "-2,0,0", UnitOwner.Enemy, "");

		Engine.Run(50);

		Assert.Equal(100 - 8 * 10, enemy.Hp);
		Assert.Equal(100, hero.Hp);
		Assert.Null(Object.FindObjectOfType<Bullet>());
	}

	[Fact]
	public void TheComboActionsAdvanceTheComboRoundAndResetIt()
	{
		Character hero = Fighters.Unit("Hero", "0,0,0", UnitOwner.Player, "\t\t+MeleeAttack numberOfCombo=2\n\t\t+RangedAttack numberOfCombo=3\n");
		MeleeAttack melee = hero.GetComponent<MeleeAttack>();
		RangedAttack ranged = hero.GetComponent<RangedAttack>();
		PlayMakerFSM fsm = hero.gameObject.AddComponent<PlayMakerFSM>();
		fsm.AddState("A", new AccumulateMeleeCombo(), new AccumulateRangedCombo()).AddTransition("HIT", "B").AddTransition("RESET", "Reset");
		fsm.AddState("B", new AccumulateMeleeCombo(), new AccumulateRangedCombo()).AddTransition("HIT", "A");
		fsm.AddState("Reset", new ResetMeleeCombo(), new ResetRangedCombo());
		Engine.Step();

		fsm.SendEvent("HIT");
		Assert.Equal(new[] { 0, 2 }, new[] { Get<int>(melee, "currentCombo"), Get<int>(ranged, "currentCombo") });
		fsm.SendEvent("HIT");
		Assert.Equal(new[] { 1, 0 }, new[] { Get<int>(melee, "currentCombo"), Get<int>(ranged, "currentCombo") });
		fsm.SendEvent("RESET");
		Assert.Equal(new[] { 0, 0 }, new[] { Get<int>(melee, "currentCombo"), Get<int>(ranged, "currentCombo") });
	}

	[Fact]
	public void MeleeSplitsItsPowerAmongTheOpposingUnitsInRangeAndRangedHitsTheClosest()
	{
		Character hero = Fighters.Unit("Hero", "0,0,0", UnitOwner.Player, "\t\t+MeleeAttack range=@Unit/Range\n\t\t+RangedAttack range=@Unit/Range\n" + Fighters.Range);
		Character near = Fighters.Unit("Near", "-1,0,0", UnitOwner.Enemy, "");
		Character far = Fighters.Unit("Far", "-2,0,0", UnitOwner.Enemy, "");
		Character ally = Fighters.Unit("Ally", "1,0,0", UnitOwner.Unit, "");
		Character away = Fighters.Unit("Away", "-9,0,0", UnitOwner.Enemy, "");
		Engine.Step();

		hero.SendMessage("DoMeleeDamage");
		Assert.Equal(new float[] { 95, 95, 100, 100 }, new[] { near.Hp, far.Hp, ally.Hp, away.Hp });
		hero.SendMessage("DoRangedDamage");
		Assert.Equal(new float[] { 85, 95 }, new[] { near.Hp, far.Hp });

		far.transform.parent.position = new Vector3(-9, 0, 0);
		Engine.Step();
		hero.SendMessage("DoMeleeDamage");
		Assert.Equal(new float[] { 75, 95 }, new[] { near.Hp, far.Hp });
	}

	[Fact]
	public void ShotsFlyToTheOtherSideOnTheLayerOfTheirOwnersSide()
	{
		Character hero = Fighters.Unit("Hero", "0,0,0", UnitOwner.Player, "\t\t+RangedAttack startPositions=-1,0\n");
		Set(hero.GetComponent<RangedAttack>(), "bulletPrefabs", new[] { Fighters.Prefab(Arrow) });
		Character enemy = Fighters.Unit("Enemy", "0,5,0", UnitOwner.Enemy, "\t\t+RangedAttack startPositions=-1,0\n");
		Set(enemy.GetComponent<RangedAttack>(), "bulletPrefabs", new[] { Fighters.Prefab(Arrow.Replace("Arrow", "Bolt")) });
		enemy.InverseDirection = true;

		hero.SendMessage("FireShot");
		enemy.SendMessage("FireShot");

		Bullet arrow = GameObject.Find("Arrow(Clone)").GetComponent<Bullet>(), bolt = GameObject.Find("Bolt(Clone)").GetComponent<Bullet>();
		Assert.Equal(new object[] { Character.Direction.Left, 11, new Vector3(-1, 0, 0), 1f, 10f }, new object[] { arrow.FlyingDirection, arrow.gameObject.layer, arrow.transform.position, arrow.transform.localScale.x, arrow.AttackPower });
		Assert.Equal(new object[] { Character.Direction.Right, 9, new Vector3(1, 5, 0), -1f, 10f }, new object[] { bolt.FlyingDirection, bolt.gameObject.layer, bolt.transform.position, bolt.transform.localScale.x, bolt.AttackPower });
	}

	[Fact]
	public void AnAttackCoolsDownBeforeTheFakeHeroAttacksAgain()
	{
		Engine.Build("GameCore\n\t+EnvManager enabled=false").GetComponent<EnvManager>().BgBound = new Rect(-20, 0, 10, 5);
		Character hero = Fighters.Unit("Hero", "0,0,0", UnitOwner.Enemy, "\t\t+MeleeAttack range=@Unit/Range cooldownTime=0.5\n" + Fighters.Range);
		Fighters.Unit("Ally", "2,0,0", UnitOwner.Player, "");
		PlayMakerFSM fsm = hero.gameObject.AddComponent<PlayMakerFSM>();
		CheckFakeHeroTarget check = new CheckFakeHeroTarget();
		check.meleeAttackEvent = Event("MELEE");
		check.cooldownEvent = Event("COOL");
		fsm.AddState("Check", check).AddTransition("MELEE", "Attack").AddTransition("COOL", "Wait");
		fsm.AddState("Attack").AddTransition("DONE", "Check");
		fsm.AddState("Wait").AddTransition("DONE", "Check");
		Engine.Run(2);
		Assert.Equal("Attack", fsm.Fsm.ActiveState.Name);

		hero.SendMessage("DoMeleeDamage");
		fsm.SendEvent("DONE");
		Engine.Run(20);
		Assert.Equal("Wait", fsm.Fsm.ActiveState.Name);

		Engine.Run(5);
		fsm.SendEvent("DONE");
		Engine.Step();
		Assert.Equal("Attack", fsm.Fsm.ActiveState.Name);
	}
}

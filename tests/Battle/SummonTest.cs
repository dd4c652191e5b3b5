using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// SummonSetup prepares the summon slots, SummonControl summons on a tap (PVE) and the FakePVP enemy by itself.
public class SummonTest : GameTest
{
	static SummonButton Slot(int i)
	{
		return GameObject.Find("Slot" + i).GetComponent<SummonButton>();
	}

	[Fact]
	public void SlotsAreSetUpAndATapSummonsOnceTheMPIsThere()
	{
		StartGame();
		BattleScene.Build();
		Assert.Equal("icon_lock", Slot(0).icon.spriteName);
		Assert.Equal("icon_g01", Slot(2).icon.spriteName);
		Assert.Equal("10", Slot(2).FilledButton.Label.text);
		Assert.False(Slot(3).icon.enabled);
		Assert.Equal("icon_lock", Slot(4).icon.spriteName);
		Engine.Step();
		// Until the MP has built up, the slot takes no taps.
		Assert.False(Slot(2).collider.enabled);

		Engine.Run(300);
		Click(Slot(2).gameObject);

		Assert.True(Units().UnitCounter.PlayerSpawnList.ContainsKey("Summon_04_G01"));
		// This is the MP left after paying for the G01, to two decimals. The slot then fills its
		// cooldown.
		Assert.Equal(2.08f, MPGenerator.PlayerMP, 2);
		Assert.True(Slot(2).FilledButton.filling);
	}

	[Fact]
	public void SummonIsRefusedWithoutMPDuringCooldownForAnAutoHeroOnTheFieldAndWhenLocked()
	{
		StartGame();
		Manager.UserProfileManager.GetSelectedProfile().SelectedSummonArmy[0] = "B01";
		BattleScene.Build();
		SummonControl control = (SummonControl)GameObject.Find("GameCore").GetComponent<PlayMakerFSM>().Fsm.ActiveState.Actions[0];

		MPGenerator.PlayerMP = 9f;
		// 9 MP is too little; with 50 the first summon goes through and a second is refused while
		// the slot cools down.
		Assert.Null(control.PressedSummonButton(2, 2));
		MPGenerator.PlayerMP = 50f;
		Assert.NotNull(control.PressedSummonButton(2, 2));
		Assert.Null(control.PressedSummonButton(2, 2));
		// Slot 0 holds an auto hero: a second is refused while it lives, and its death starts the
		// slot's refill.
		Character autoHero = control.PressedSummonButton(0, 0).GetComponentInChildren<Character>();
		Assert.Null(control.PressedSummonButton(0, 0));
		autoHero.DealDamage(10000f);
		Assert.True(Slot(0).FilledButton.filling);
		Engine.Run(160);
		// SUMMON_LOCK refuses every summon and leaves the slot untappable.
		control.summonInterval.Value = SummonControl.SUMMON_LOCK;
		Assert.Null(control.PressedSummonButton(2, 2));
		Engine.Step();
		Assert.False(Slot(2).collider.enabled);
	}

	[Fact]
	public void FakePvpEnemySummonsItsStrongestUnitWhenItHasTheMP()
	{
		StartGame();
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.FakePVP;
		PVPProfile enemy = new PVPProfile(true, true);
		Manager.UserProfileManager.EnemyProfile = enemy;
		BattleScene.Build();
		Assert.Equal(26.5f, Units().SummonedEnemyHero.transform.parent.position.x, 1);
		Assert.Equal("2:59", GameObject.Find("InGamePanel/Time/Label").GetComponent<UILabel>().text);

		MPData mp = enemy.MpData;
		// 50 MP pays for the G04 and leaves 10, a cost of 40.
		mp.CurrentMP = 50f;
		enemy.MpData = mp;
		Engine.Step();

		Character summoned = Units().UnitCounter.EnemySpawnList["Summon_02_G04"];
		// The enemy's units face the other way.
		Assert.True(summoned.InverseDirection);
		Assert.Equal(10f, enemy.MpData.CurrentMP, 0);
	}
}

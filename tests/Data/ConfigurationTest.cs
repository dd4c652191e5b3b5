/*
 * Each test starts the game in the constructor, which xUnit runs for every test, and reads
 * Manager's configurations. Some lookups are made directly; others apply a definition to a bare
 * Character or Hero with SetupConfig, with or without a level, and the test reads back the stats,
 * drops and special attacks it receives.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The configurations the jobs read: dungeon stages and global levels, and the stats a spawned unit takes from its data.
public class ConfigurationTest : GameTest
{
	public ConfigurationTest()
	{
		StartGame();
	}

	[Fact]
	public void StagesMapToLevelsAndBack()
	{
		DungeonConfiguration dungeons = Manager.DungeonConfig;
		Assert.Equal(2, dungeons.GetTotalDungeons());
		Assert.Equal(20, dungeons.GetTotalStages(2));
		// The mapping is not a fixed offset: dungeon 2's stage 5 is level 13, while level 15 is
		// its stage 9. Level 21 lies past the 20 levels, so the lookup gives null.
		Assert.Equal(13, dungeons.GetStageLevel(2, 5));
		Assert.Equal(new[] { 2, 9 }, dungeons.GetDungeonStageFromLevel(15));
		Assert.Null(dungeons.GetDungeonStageFromLevel(21));
		Assert.Equal(20, Manager.LevelConfig.DefParser.GetTotalChildren());

		LevelDefinition level = Manager.LevelConfig.GetLevel(15);
		// The wave list holds the same definition object that the army configuration gives out,
		// not a copy.
		Assert.Same(Manager.ArmyUnitConfig.GetDefinitionByInternalKey("M03"), ((WaveDefinition)level.WaveList[0]).ArmyList[1]);
		Assert.Equal("M01", level.DisplayEnemy["position1"]);
		Assert.Equal("1", level.LimitedItem["CI07_MPPotion"]);
		Assert.Equal("BG02", Manager.LevelConfig.GetLevelSetting(15).GetAttributeValue("stageBackground"));
	}

	[Fact]
	public void SpawnedUnitsTakeTheStatsOfTheirLevel()
	{
		ArmyUnitConfiguration army = Manager.ArmyUnitConfig;
		Character unit = new GameObject("G02").AddComponent<Character>();
		// At level 2, G02 gets 120 life, full life and 15 damage, with no item drops.
		army.SetupConfig(army.GetDefinitionByInternalKey("G02"), unit, 2);
		Assert.Equal(120f, unit.MaxHp);
		Assert.Equal(120f, unit.Hp);
		Assert.Equal(15f, unit.AttackDamage);
		Assert.Empty(unit.BasicItemDict);
		// G02 has no level 4.
		Assert.Null(army.GetSpecificLevel("G02", 4));

		Character boss = new GameObject("M04").AddComponent<Character>();
		// Without a level argument, M04 gets its 900 life, a 100-coin drop and the potion.
		army.SetupConfig(army.GetDefinitionByInternalKey("M04"), boss);
		Assert.Equal(900f, boss.Hp);
		Assert.Equal("100", boss.BasicItemDict["Coins"]["quantity"]);
		Assert.Equal(1f, boss.ItemList["CI07_MPPotion"]);

		Character portal = new GameObject("U01").AddComponent<Character>();
		Manager.EnvUnitConfig.SetupConfig(Manager.EnvUnitConfig.GetDefinitionByInternalKey("U01"), portal, 2);
		Assert.Equal(2000f, portal.MaxHp);

		Hero hero = new GameObject("Hero1").AddComponent<Hero>();
		// SP11 at level 3 gives damage1 60. SP12 is absent from SPLevel and reads as level "1".
		Manager.UserProfileManager.GetSelectedProfile().SPLevel["SP11"] = new ObjectLevelDefinition("3", new System.Collections.Hashtable());
		Manager.SpConfig.SetupConfig(army.GetDefinitionByInternalKey("Hero1"), hero, new List<string> { "SP11", "SP12" });
		Assert.Equal("60", hero.SpecialAttacks["SP11"].GetAttributeValue("damage1"));
		Assert.Equal("1", hero.SpecialAttacks["SP12"].LevelNum);
	}
}

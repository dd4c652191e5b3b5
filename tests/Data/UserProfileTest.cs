/*
 * StartGame runs for each test in the constructor, and Profile reads the selected hero's profile
 * on every access, so switching heroes changes what it returns. The tests change progress, items
 * and settings, then check unlocking and replay, levels looked up by configuration, and what
 * survives a save with Engine.Reset or a restore of one hero.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The profile rules the jobs rest on: unlocking, replay, levels by configuration, saving and restoring.
public class UserProfileTest : GameTest
{
	/// <summary>
	/// Holds the game object from StartGame, so the test can check that it outlives a scene load.
	/// </summary>
	private GameObject game;

	public UserProfileTest()
	{
		game = StartGame();
	}

	private static UserProfile Profile
	{
		get { return Manager.UserProfileManager.GetSelectedProfile(); }
	}

	[Fact]
	public void ProgressUnlocksDungeonsAndStages()
	{
		Assert.True(Profile.IsDungeonUnlocked(1));
		Assert.False(Profile.IsDungeonUnlocked(2));
		Assert.True(Profile.IsStageUnlocked(1, 1));
		Assert.False(Profile.IsStageUnlocked(1, 2));
		Assert.Equal(1, Profile.GetLastDungeon());

		// Progress 21 in dungeon 1 caps the last stage at 20 and opens dungeon 2. Progress 3 there
		// opens stages up to 3.
		Profile.LevelProgress[1] = 21;
		Profile.LevelProgress[2] = 3;
		Assert.Equal(2, Profile.GetLastDungeon());
		Assert.Equal(20, Profile.GetLastStage(1));
		Assert.True(Profile.IsStageUnlocked(2, 3));
		Assert.False(Profile.IsStageUnlocked(2, 4));
		Assert.False(Profile.IsDungeonUnlocked(3));

		Profile.CurrentDungeon = 2;
		Profile.CurrentStage = 3;
		// Stage 3 at progress 3 is new, while stage 2 is a replay.
		Assert.False(Profile.IsReplay());
		Profile.CurrentStage = 2;
		Assert.True(Profile.IsReplay());
	}

	[Fact]
	public void LevelsAreLookedUpByConfiguration()
	{
		Assert.Equal("1", Profile.GetCurrectLevel(Manager.ArmyUnitConfig, "Hero1").LevelNum);
		Assert.Equal("1", Profile.GetCurrectLevel(Manager.ArmyUnitConfig, "G01").LevelNum);
		// Units and items the profile holds no level for read as "-1", but M01 gives null.
		Assert.Equal("-1", Profile.GetCurrectLevel(Manager.ArmyUnitConfig, "G02").LevelNum);
		Assert.Equal("-1", Profile.GetCurrectLevel(Manager.ArmyUnitConfig, "B01").LevelNum);
		Assert.Equal("1", Profile.GetCurrectLevel(Manager.SpConfig, "SP11").LevelNum);
		Assert.Equal("-1", Profile.GetCurrectLevel(Manager.ItemConfig, "CI07_MPPotion").LevelNum);
		Assert.Null(Profile.GetCurrectLevel(Manager.ArmyUnitConfig, "M01"));

		// The keys are hero_key pairs, so the same unit can have a level per hero.
		Assert.Equal("1", Manager.UserProfileManager.GetKeyPairConfig("Hero1_PortalA"));
		Assert.Equal("1", Manager.UserProfileManager.GetKeyPairConfig("Hero1_W01"));
		Assert.Equal("1", Manager.UserProfileManager.GetKeyPairConfig("Hero2_Hero2"));
		Assert.Null(Manager.UserProfileManager.GetKeyPairConfig("Hero1_Lock"));
	}

	[Fact]
	public void ProfileAndSettingsAreKeptAcrossARestart()
	{
		Application.LoadLevel("MapSelection");
		Engine.Step();
		Assert.True(game);

		Manager.UserProfileManager.SetSelectedHero("Hero2");
		Profile.Coins = 1234;
		Profile.LevelProgress[1] = 4;
		Profile.AllArmyLevel["G02"] = new ObjectLevelDefinition("2", new Hashtable());
		Profile.SelectedSummonArmy[3] = "G02";
		Profile.InGameItemQty["CI07_MPPotion"] = 5;
		Profile.SlotItemKey[1].Add("CI07_MPPotion");
		Profile.isPassedTutorial = true;
		Profile.SaveUserProfile();
		Manager.UserProfileManager.SoundEffectVolume = 0.25f;
		Manager.UserProfileManager.CurrentLanguage = GameLanguage.German;

		// Engine.Reset and a fresh StartGame stand for restarting the game. Everything below is
		// read back from what was saved.
		Engine.Reset();
		StartGame();
		Assert.Equal("Hero2", Manager.UserProfileManager.GetSelectedHero());
		Assert.Equal(1234, Profile.Coins);
		Assert.Equal(4, Profile.LevelProgress[1]);
		Assert.Equal("2", Manager.UserProfileManager.GetKeyPairConfig("Hero2_G02"));
		// The slot is written through SelectedSummonArmy and read back through SelectedArmy.
		Assert.Equal("G02", Profile.SelectedArmy[3]);
		Assert.Equal(5, Profile.InGameItemQty["CI07_MPPotion"]);
		Assert.Equal(new[] { "CI07_MPPotion" }, Profile.SlotItemKey[1]);
		Assert.True(Profile.isPassedTutorial);
		Assert.Equal(0.25f, Manager.UserProfileManager.SoundEffectVolume);
		Assert.Equal(GameLanguage.German, Manager.UserProfileManager.CurrentLanguage);
	}

	[Fact]
	public void RestoringAHeroResetsOnlyItsProfile()
	{
		Manager.UserProfileManager.SetSelectedHero("Hero2");
		Profile.Coins = 9;
		Profile.SaveUserProfile();
		Manager.UserProfileManager.SetSelectedHero("Hero1");
		Profile.Coins = 7;
		Profile.LevelProgress[2] = 1;
		Profile.SaveUserProfile();

		Manager.UserProfileManager.RestoreDefaultProfile("Hero1");
		// The restore only shows once the profile is reloaded. Hero1 is back to 500 coins and
		// dungeon 1, while Hero2's 9 coins stay.
		Profile.ReloadUserProfile();
		Assert.Equal(500, Profile.Coins);
		Assert.False(Profile.IsDungeonUnlocked(2));
		Manager.UserProfileManager.SetSelectedHero("Hero2");
		Assert.Equal(9, Profile.Coins);
	}
}

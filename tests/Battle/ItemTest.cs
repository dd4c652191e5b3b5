/*
 * Each test builds a PVE battle and works with the managers on the GameCore object: items
 * activated before the game, a slot potion, forced drops from a killed M04, and random coin drops
 * that are tapped until none remain.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// ItemManager and DropItemsManager in a PVE battle.
public class ItemTest : GameTest
{
	/// <summary>
	/// GameCore carries ItemManager and DropItemsManager.
	/// </summary>
	static GameObject Core()
	{
		return GameObject.Find("GameCore");
	}

	/// <summary>
	/// Hides the base Spawn: enemies appear at x 5, close to the hero, and the Character is taken
	/// from the spawned object's children.
	/// </summary>
	static Character Spawn(string key)
	{
		return Units().UnitSpawn(key, new Vector3(5, 0, 0), UnitOwner.Enemy).GetComponentInChildren<Character>();
	}

	[Fact]
	public void BeforeGameItemIsConsumedAndTakesEffectAtGameStart()
	{
		StartGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.ActivatedItem.Add("CI09_LuckyPotion");
		profile.BeforeGameItemQty["CI09_LuckyPotion"] = 2;
		BattleScene.Build();

		Assert.NotNull(GameObject.Find("ActivitedItem").GetComponent<LuckyPotion>());
		// Starting the battle consumed one of the two potions.
		Assert.Equal(1, profile.BeforeGameItemQty["CI09_LuckyPotion"]);
		Assert.Equal(1f, Core().GetComponent<DropItemsManager>().BonusRound);
		Assert.Equal("icon_luckypotion", GameObject.Find("Buffs").transform.GetChild(0).GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void SlotItemTakesEffectWhileTheProfileHoldsOne()
	{
		StartGame();
		BattleScene.Build();
		ItemManager items = Core().GetComponent<ItemManager>();
		float mp = MPGenerator.PlayerMP;

		// The first use succeeds and adds 30 MP. The second returns false, and the profile is left
		// with none.
		Assert.True(items.UseSlotItem("CI07_MPPotion"));
		Assert.Equal(mp + 30f, MPGenerator.PlayerMP);
		Assert.False(items.UseSlotItem("CI07_MPPotion"));
	}

	[Fact]
	public void ForcedDropsComeOutAndFlyToTheHeroWhenAutoCollected()
	{
		StartGame();
		BattleScene.Build();
		DropItemsManager drops = Core().GetComponent<DropItemsManager>();
		drops.AutoCollect = true;

		Spawn("M04").DealDamage(10000f);
		Engine.Run(140);

		// The 100 coins match M04's Coins quantity in ConfigurationTest, and the potion is M04's
		// item entry of 1.
		Assert.Equal(100, drops.CollectedCoins);
		Assert.Equal(new[] { "CI07_MPPotion" }, drops.PickedList);
		Assert.Equal("icon_mppotion", drops.GetPickedItemIcons(false));
	}

	[Fact]
	public void RandomDropsStopAtTheLevelLimitScaledOnReplayAndAreTapped()
	{
		StartGame();
		// Progress 2 in dungeon 1 makes stage 1 a replay.
		Manager.UserProfileManager.GetSelectedProfile().LevelProgress[1] = 2;
		BattleScene.Build();
		for (int i = 0; i < 2; i++)
		{
			Character enemy = Spawn("M01");
			enemy.BasicItemDict = new Dictionary<string, Dictionary<string, string>>();
			// Each of the two kills offers 30 coins at probability 0.999, yet the assert expects
			// 30 collected in all, not 60.
			enemy.BasicItemDict["Coins"] = new Dictionary<string, string> { { "prob", "0.999" }, { "quantity", "30" } };
			enemy.DealDamage(10000f);
			Engine.Run(30);
		}

		Coins coin;
		// Each coin found is clicked and the engine stepped until no Coins object is left.
		while ((coin = Object.FindObjectOfType<Coins>()) != null)
		{
			Click(coin.gameObject);
			Engine.Step();
		}
		Assert.Equal(30, Core().GetComponent<DropItemsManager>().CollectedCoins);
	}
}

/*
 * Builds an upgrade menu with hero, creature and item tabs on a profile at dungeon progress 5 with
 * given coins, gems and hero level. It then reads and presses the listed buttons. Press clicks an
 * entry's button and runs 12 steps so the popup opens. Answer clicks a part of the open popup. The
 * tests check the purse and profile after each answer, and which popup follows a refusal.
 */
using UnityEngine;
using Xunit;

// The upgrade menu: the hero, creature and item tabs list their buttons; a button shows level, price, lock, max and
// new states, opens the upgrade popup and upgrades with coins or gems, or warns when short and opens the shop or transfer.
public class UpgradeMenuTest : GameTest
{
	/// <summary>
	/// Parts of every tab object: a collider to click, a sprite whose colour shows the tab's state,
	/// and a button.
	/// </summary>
	const string Tab = "\t\t+BoxCollider\n\t\t+UISprite\n\t\t+UIButton\n";
	const string MenuScene = "Upgrade\n\t+UIPanel\n\t+UITabHost firstTab=@Hero\n\tHero\n" + Tab + "\t\t+UpgradeHero " +
		"upgardeHeroItem=$Prefabs/UI/UpgradeHeroItem upgradeSPItem=$Prefabs/UI/UpgradeSPItem addTarget=@HeroList tabHost=@\n\tCreature\n" + Tab +
		"\t\t+UpgradeCreature upgradeCreatureItem=$Prefabs/UI/UpgradeCreatureItem addTarget=@CreatureList tabHost=@\n\tItem\n" + Tab +
		"\t\t+UpgradeItem upgradeItem=$Prefabs/UI/UpgradeItemItem addTarget=@ItemList tabHost=@\n" +
		"\tHeroList\n\t\t+UITable\n\tCreatureList\n\t\t+UITable\n\tItemList\n\t\t+UITable";

	UserProfile profile;
	GameObject menu;

	void OpenMenu(int coins, int gems, int heroLevel)
	{
		profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.LevelProgress[1] = 5;
		profile.Coins = coins;
		profile.Gems = gems;
		profile.HeroLevel = heroLevel;
		menu = Engine.Build(MenuScene);
		Engine.Step();
	}

	string Text(string entry, string part)
	{
		// Each entry's labels sit under entry/Button/part.
		return Text(menu.transform, entry + "/Button/" + part);
	}

	void Press(string entry)
	{
		Click(menu.transform.Find(entry + "/Button").gameObject);
		Engine.Run(12);
	}

	static void Answer(string button)
	{
		Click(Object.FindObjectOfType<PopupController>().transform.Find(button).gameObject);
		Engine.Run(12);
	}

	[Fact]
	public void TheHeroTabUpgradesTheHeroWithCoinsAndTheTabsSwitchPages()
	{
		Muneris.requests.Clear();
		StartGame();
		OpenMenu(500, 0, 1);
		// Hero level 1 shows a price of 200. Upgrading with 500 coins leaves 300, raises the level
		// to 2 and the next price to 400, and records the first hero upgrade action.
		Assert.Equal(new[] { "Lv. 1", "200", "500", "30" }, new[] { Text("HeroList/Hero_Hero1", "Level"), Text("HeroList/Hero_Hero1", "Price"),
			Text("HeroList/Hero_Hero1", "Hp"), Text("HeroList/Hero_Hero1", "Atk") });
		Assert.Equal("120", Text("HeroList/SpecialSkill_SP11", "Atk"));
		// Only the first tab's list is active at the start. Clicking Creature swaps the active
		// list and greys the hero tab.
		Assert.False(menu.transform.Find("CreatureList/Unit_G01").gameObject.active);

		Press("HeroList/Hero_Hero1");
		Answer("Win/OK");
		Assert.Equal(2, profile.HeroLevel);
		Assert.Equal(300, profile.Coins);
		Assert.Contains("CompleteAction 1stUpgradeHero", Muneris.requests);
		Assert.Equal("400", Text("HeroList/Hero_Hero1", "Price"));

		Click(menu.transform.Find("Creature").gameObject);
		Assert.True(menu.transform.Find("CreatureList/Unit_G01").gameObject.active);
		Assert.False(menu.transform.Find("HeroList/Hero_Hero1").gameObject.active);
		Assert.Equal(Color.grey, menu.transform.Find("Hero").GetComponent<UISprite>().color);
	}

	[Fact]
	public void ButtonsShowLockNewMaxAndFreeUnlockStatesAndAShortPurseWarnsThenOpensTheShopOrTheTransfer()
	{
		StartGame();
		// G02's unlock price is set to 0 in the config, so it shows level 1 and the profile holds
		// level "1" without a purchase.
		Manager.ArmyUnitConfig.GetDefinitionByInternalKey("G02").AttributeMap["unlockPrice"] = "0";
		OpenMenu(50, 0, 3);
		// At hero level 3 the hero shows Max, and pressing it opens nothing, as with the locked
		// B02 whose message names stage 1-9. B01 is new with a red price. With 0 gems it warns and
		// its OK opens the shop. G01 with 50 coins warns and its OK opens the transfer popup.
		Assert.Equal("Max", Text("HeroList/Hero_Hero1", "Price"));
		Assert.Equal("Locked", Text("HeroList/AutoHero_B02", "Price"));
		Assert.Equal("Unlocks at stage 1-9", Text("HeroList/AutoHero_B02", "UnlockMsg"));
		Assert.True(menu.transform.Find("HeroList/AutoHero_B01/Button/New").GetComponent<UILabel>().enabled);
		Assert.Equal(Color.red, menu.transform.Find("HeroList/AutoHero_B01/Button/Price").GetComponent<UILabel>().color);

		Press("HeroList/Hero_Hero1");
		Press("HeroList/AutoHero_B02");
		Assert.False(Manager.PopupManager.IsShowing);

		Press("HeroList/AutoHero_B01");
		Assert.Equal("Not enough gems", Text(Object.FindObjectOfType<MessagePopup>().transform, "Win/Title"));
		Answer("Win/OK");
		Assert.Equal(PopupType.Shop, Object.FindObjectOfType<PopupController>().GetPopupType());
		Manager.PopupManager.HideLastPopup();
		Engine.Run(12);

		Click(menu.transform.Find("Creature").gameObject);
		Assert.Equal("Lv. 1", Text("CreatureList/Unit_G02", "Level"));
		Assert.Equal("1", profile.AllArmyLevel["G02"].LevelNum);
		Press("CreatureList/Unit_G01");
		Assert.Equal("Not enough coins", Text(Object.FindObjectOfType<MessagePopup>().transform, "Win/Title"));
		Answer("Win/OK");
		Assert.Equal(PopupType.Transfer, Object.FindObjectOfType<PopupController>().GetPopupType());
	}

	// The progress reaches G03's unlock level while the menu is open; its tab refreshes the button.
	[Fact]
	public void AButtonLockedWhenTheMenuOpensShowsItsStatsOnceUnlocked()
	{
		StartGame();
		OpenMenu(0, 0, 1);
		Assert.Equal("Locked", Text("CreatureList/Unit_G03", "Price"));
		// Progress moves from 5 to 7 while the menu is open. Clicking the tab refreshes G03's
		// button so its level, HP icon and attack widgets are enabled.
		profile.LevelProgress[1] = 7;
		Click(menu.transform.Find("Creature").gameObject);
		foreach (string part in new[] { "Level", "HpIcon", "Atk" }) {
			Assert.True(menu.transform.Find("CreatureList/Unit_G03/Button/" + part).GetComponent<UIWidget>().enabled, part);
		}
	}

	[Fact]
	public void ItemsAreBoughtOneMoreAtATimeAndAnUpgradeThePurseNoLongerAllowsIsRefused()
	{
		StartGame();
		OpenMenu(300, 0, 1);
		Click(menu.transform.Find("Item").gameObject);
		// Each purchase adds one item for 100 coins: quantity 1 to 2, coins 300 to 200.
		Assert.Equal("Quantity: 1", Text("ItemList/Item_CI07_MPPotion", "Level"));
		Press("ItemList/Item_CI07_MPPotion");
		Answer("Win/OK");
		Assert.Equal(2, profile.InGameItemQty["CI07_MPPotion"]);
		Assert.Equal(200, profile.Coins);
		Assert.Equal("Quantity: 2", Text("ItemList/Item_CI07_MPPotion", "Level"));

		Click(menu.transform.Find("Creature").gameObject);
		Press("CreatureList/Unit_G01");
		// The coins drop to 50 after the popup opens, so the OK is refused. G01 stays at level 1
		// and the coins stay at 50.
		profile.Coins = 50;
		Answer("Win/OK");
		Assert.Equal(1, int.Parse(profile.AllArmyLevel["G01"].LevelNum));
		Assert.Equal(50, profile.Coins);
	}
}

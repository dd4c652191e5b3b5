using UnityEngine;
using Xunit;

// The upgrade popup, as an upgrade button opens it: a hero's level values, a special attack's damage total, an item to buy.
public class UpgradePopupTest : GameTest
{
	static UILabel[] Show(Configuration config, string key)
	{
		Definition def = config.GetDefinitionByInternalKey(key);
		UpgradePopup popup = (UpgradePopup)Manager.PopupManager.ShowPopup(PopupType.Upgrade, null, config, def);
		Engine.Run(12);
		return Get<UILabel[]>(popup, "infoLabels");
	}

	[Fact]
	public void AHerosUpgradeShowsThisLevelAndTheNextWithThePriceInRedWhenShort()
	{
		StartGame();
		Manager.UserProfileManager.GetSelectedProfile().Coins = 100;
		UILabel[] info = Show(Manager.ArmyUnitConfig, "Hero1");

		Assert.Equal("200", info[1].text);
		Assert.Equal(Color.red, info[1].color);
		Assert.Equal(new[] { "Lv.1", "30", "500", "Lv.2", "36", "600" }, new[] { info[2].text, info[3].text, info[4].text, info[5].text, info[6].text, info[7].text });
	}

	[Fact]
	public void ASpecialAttackShowsItsDamageTotalAndAnItemItsPriceAndQuantity()
	{
		StartGame();
		UILabel[] info = Show(Manager.SpConfig, "SP11");
		Assert.Equal("120", info[3].text);
		Assert.Equal("150", info[6].text);

		info = Show(Manager.ItemConfig, "CI07_MPPotion");
		Assert.Equal("100", info[1].text);
		Assert.Equal("Quantity: 1", info[8].text);
		Assert.Equal(Color.white, info[1].color);
	}
}

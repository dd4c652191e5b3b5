using UnityEngine;
using Xunit;

// The dungeon popup: unlocking with coins, locked when short of them, free and coming-soon dungeons.
public class DungeonPopupTest : GameTest
{
	[Theory]
	[InlineData("2", 500, false, "txt_DungeonNotEnoughCoins", false)]
	[InlineData("2", 2000, false, "txt_DungeonUnlocked2", true)]
	[InlineData("1", 0, false, "txt_DungeonUnlocked1", true)]
	[InlineData("1", 0, true, null, true)]
	public void TheDungeonPopupOffersTheUnlockItsPriceAllows(string dungeon, int coins, bool comingSoon, string message, bool buyable)
	{
		StartGame();
		Manager.UserProfileManager.GetSelectedProfile().Coins = coins;
		Definition def = Manager.DungeonConfig.GetDefinitionByInternalKey(dungeon);
		def.AttributeMap["ComingSoon"] = comingSoon.ToString();
		PopupController popup = Manager.PopupManager.ShowPopup(PopupType.Dungeon, null, null, def);
		Engine.Run(12);

		Localization loc = Localization.instance;
		Assert.Equal(message == null ? " " : string.Format(loc.Get(message), loc.Get("txt_Coins")), Get<UILabel>(popup, "messageLabel").text);
		Transform buy = popup.transform.Find("Win/Buy");
		Assert.Equal(buyable, buy.collider.enabled);
		Assert.Equal(buyable ? "btn_buy" : "btn_buy_off", buy.GetComponent<UISprite>().spriteName);
		Assert.Equal(dungeon == "2", Get<UILabel>(popup, "priceLabel").enabled);
	}
}

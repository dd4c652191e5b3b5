using UnityEngine;
using Xunit;

// The result popup and the revive popup, as the battle opens them.
public class ResultPopupTest : GameTest
{
	PopupController popup;
	PopupResponse answer;

	void Show(int type, params object[] keys)
	{
		popup = ShowPopup(type.ToString(), delegate(PopupResponse r) { answer = r; }, keys);
		Engine.Run(13);
	}

	T Part<T>(string path) where T : Component
	{
		return popup.transform.Find(path).GetComponent<T>();
	}

	[Fact]
	public void ResultShowsTheVictoryWithItsAwardsAndPickedItems()
	{
		StartGame();
		Show(7, "ResultTitle", "Victory", "AwardCoinNum", "100", "PickedCoinNum", "25", "AwardGemNum", "1", "PickedGemNum", "2",
			"BattleResult", 1, "PickedItemIcons", "icon_mppotion,icon_luckypotion");

		Assert.Equal("Victory!", Part<UILabel>("Win/Title").text);
		Assert.Equal(Get<Color>(popup, "victoryColor"), Part<UILabel>("Win/Title").color);
		Assert.Equal("125", Part<UILabel>("Win/C/2").text);
		Assert.Equal("3", Part<UILabel>("Win/C/5").text);
		Assert.Equal(2, Part<Transform>("Win/Items").childCount);
		Assert.Equal(0, Get<int>(Part<tk2dSprite>("BG/1"), "spriteId"));
		Assert.True(Part<Transform>("BG/1").gameObject.active);

		Click(Part<Transform>("Win/OK").gameObject);
		Assert.Equal(PopupResponse.Confirm, answer);
	}

	[Fact]
	public void ResultOfALossHidesTheItemsAndShowsTheLoserBoard()
	{
		StartGame();
		Show(7, "ResultTitle", "Fail", "PickedCoinNum", "5", "BattleResult", 3, "PickedItemIcons", "icon_mppotion");

		Assert.Equal(Get<Color>(popup, "failColor"), Part<UILabel>("Win/Title").color);
		Assert.Equal("5", Part<UILabel>("Win/C/2").text);
		Assert.False(Part<UILabel>("Win/C/0").enabled);
		Assert.False(Part<Transform>("Win/Items").gameObject.active);
		Assert.Equal(3, Get<int>(Part<tk2dSprite>("BG/2"), "spriteId"));
		Assert.Equal("LoseBG", Part<tk2dSprite>("BG/0").Collection.name);
		Assert.Equal(0, Get<int>(Part<tk2dSprite>("BG/0"), "spriteId"));
	}

	[Fact]
	public void ReviveShowsPickedCoinsPotionsAndIconsAndAnswersItsButtons()
	{
		StartGame();
		Show(6, "Title", "Revive?", "Message", "Use a potion", "OKButtonLabel", "Yes", "CancelButtonLabel", "No",
			"PickedCoinNum", "30", "revivePotionQty", "2", "PickedItemIcons", "a,b,c");

		Assert.Equal("Revive?", Part<UILabel>("Win/Title").text);
		Assert.Equal(" x 30", Part<UILabel>("Win/Coins").text);
		Assert.Equal(" x 2", Part<UILabel>("Win/Potions").text);
		Assert.Equal("No", Part<UILabel>("Win/No/L").text);
		Assert.Equal(new Vector3(-64, 0, 1), Part<Transform>("Win/Items").GetChild(0).localPosition);

		Click(Part<Transform>("Win/No").gameObject);
		Assert.Equal(PopupResponse.Cancel, answer);
	}
}

using System;
using UnityEngine;
using Xunit;

// The daily reward popup, and which day's gift is due.
public class DailyRewardTest : GameTest
{
	static void TakenLast(int daysAgo, int day)
	{
		PlayerPrefs.SetString("DailyRewardDate", DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd"));
		PlayerPrefs.SetInt("DailyRewardDay", day);
	}

	[Fact]
	public void TheRewardPopupShowsTheSevenDaysWithTodaysGiftMarked()
	{
		TakenLast(1, 3);
		StartGame();
		Manager.DailyRewardManager.ShowDailyRewardPopup();
		Engine.Run(12);

		DailyRewardPopup popup = UnityEngine.Object.FindObjectOfType<DailyRewardPopup>();
		DailyRewardContent[] days = popup.GetComponentsInChildren<DailyRewardContent>();
		Assert.Equal(7, days.Length);
		Assert.Equal("icon_gems", Get<UISprite>(days[2], "icon").spriteName);
		Assert.Equal("x300", Get<UILabel>(days[3], "quantity").text);
		Assert.True(Get<UISprite>(days[3], "mark").enabled);
		Assert.False(Get<UISprite>(days[2], "mark").enabled);
		Assert.Equal("Daily reward", Get<UILabel>(popup, "title").text);
		Assert.False(popup.transform.Find("Win/X").gameObject.active);
		Assert.False(popup.transform.Find("Win/No").gameObject.active);
		Assert.True(popup.transform.Find("Win/OK").gameObject.active);

		int coins = Manager.UserProfileManager.GetSelectedProfile().Coins;
		Click(popup.transform.Find("Win/OK").gameObject);
		Assert.Equal(coins + 300, Manager.UserProfileManager.GetSelectedProfile().Coins);
		Assert.False(Manager.DailyRewardManager.HasDailyReward());
	}

	[Theory]
	[InlineData(1, 3, 4)]
	[InlineData(2, 3, 1)]
	[InlineData(1, 7, 1)]
	[InlineData(0, 5, 5)]
	public void TheGiftIsTheNextDaysOnlyAfterYesterdaysAndNoneTwiceADay(int daysAgo, int day, int gift)
	{
		TakenLast(daysAgo, day);
		StartGame();
		Assert.Equal(gift, Manager.DailyRewardManager.AwardGift);
		Assert.Equal(daysAgo > 0, Manager.DailyRewardManager.HasDailyReward());
	}
}

using System;
using UnityEngine;

// The daily reward: one gift of the gift configuration ("1" to "7") a day; the next day's gift when the last was taken
// yesterday, day 1 again after a missed day or after day 7. The day taken last and its date are kept in PlayerPrefs.
public class DailyRewardManager : MonoBehaviour
{
	private const string KEY_DAY = "DailyRewardDay";
	private const string KEY_DATE = "DailyRewardDate";

	// Today's gift, 1 to 7.
	public int AwardGift
	{
		get
		{
			int day = PlayerPrefs.GetInt(KEY_DAY, 0);
			string date = PlayerPrefs.GetString(KEY_DATE, "");
			if (date == DateString(0))
			{
				return day;
			}
			if (date == DateString(-1) && day < 7)
			{
				return day + 1;
			}
			return 1;
		}
	}

	public bool HasDailyReward()
	{
		return PlayerPrefs.GetString(KEY_DATE, "") != DateString(0);
	}

	public void ShowDailyRewardPopup()
	{
		Localization loc = Localization.instance;
		Definition def = new Definition(((int)PopupType.DailyReward).ToString());
		def.AttributeMap.Add("Title", loc.Get("txt_DailyReward"));
		def.AttributeMap.Add("Message", loc.Get("txt_DailyRewardMsg"));
		def.AttributeMap.Add("OKButtonLabel", loc.Get("txt_OK"));
		def.AttributeMap.Add("CloseButtonVisible", "False");
		Manager.PopupManager.ShowPopup(TakeGift, def);
	}

	// OK takes today's gift.
	private void TakeGift(PopupResponse response)
	{
		if (response == PopupResponse.Confirm && HasDailyReward())
		{
			int day = AwardGift;
			Definition gift = Manager.GiftConfig.GetDefinitionByInternalKey(day.ToString());
			BuyUnit unit = (BuyUnit)Enum.Parse(typeof(BuyUnit), gift.GetAttributeValue("unitType"));
			Manager.UpgradeManager.Purchase(unit, -int.Parse(gift.GetAttributeValue("quantity")));
			PlayerPrefs.SetInt(KEY_DAY, day);
			PlayerPrefs.SetString(KEY_DATE, DateString(0));
		}
	}

	private static string DateString(int days)
	{
		return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
	}
}

using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
	public int AwardGift { get; set; }

	public bool HasDailyReward()
	{
		throw new System.NotImplementedException();
	}

	public void ShowDailyRewardPopup()
	{
		throw new System.NotImplementedException();
	}
}

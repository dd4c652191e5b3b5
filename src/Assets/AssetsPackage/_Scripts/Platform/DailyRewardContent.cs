using UnityEngine;

public class DailyRewardContent : MonoBehaviour
{
	public void SetupContent(Definition giftDef, bool isComplete)
	{
		throw new System.NotImplementedException();
	}
}

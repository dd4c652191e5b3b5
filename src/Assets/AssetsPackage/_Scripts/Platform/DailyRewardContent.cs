using UnityEngine;

// One day's cell of the daily reward popup: the gift's icon and quantity, marked on the day being awarded.
public class DailyRewardContent : MonoBehaviour
{
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel quantity;
	[SerializeField]
	private UISprite mark;

	public void SetupContent(Definition giftDef, bool isComplete)
	{
		icon.spriteName = giftDef.GetAttributeValue("icon");
		quantity.text = "x" + giftDef.GetAttributeValue("quantity");
		mark.enabled = isComplete;
	}
}

using UnityEngine;

public class AutoHeroSummonButton : SummonButton
{
	public TweenColor TweenBGColor { get; set; }

	public float CoolDownTimerLimit { get; set; }

	public void CoolDownButton(object sender)
	{
		throw new System.NotImplementedException();
	}
}

using UnityEngine;

// An auto-hero slot (under AutoHeroControl): its background blinks (TweenBGColor) while its auto-hero may be summoned;
// when the auto-hero dies the slot cools down for CoolDownTimerLimit seconds.
public class AutoHeroSummonButton : SummonButton
{
	public TweenColor tweenBGColor;

	public TweenColor TweenBGColor
	{
		get { return tweenBGColor; }
	}

	public float CoolDownTimerLimit { get; set; }

	public void CoolDownButton(object sender)
	{
		tweenBGColor.enabled = true;
		FilledButton.FillDuration = CoolDownTimerLimit;
		FilledButton.TriggerButton(true);
	}
}

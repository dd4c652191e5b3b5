using UnityEngine;

public class TweenScaleWithBounce : UITweener
{
	public bool reverseTween;

	protected override void OnUpdate(float factor)
	{
		throw new System.NotImplementedException();
	}
}

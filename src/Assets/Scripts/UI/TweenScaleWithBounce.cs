using UnityEngine;

// A popup's opening scale tween: from `from` to `to`, past it by a tenth on the way and back; reverseTween plays it backwards.
public class TweenScaleWithBounce : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.one;
	public bool reverseTween;

	protected override void OnUpdate(float factor)
	{
		float f = reverseTween ? 1f - factor : factor;
		// The sine term is zero at both ends, so f=0 gives `from` and f=1 gives exactly `to`. The
		// peak is about 1.105 of the way, at f≈0.72.
		transform.localScale = from + (to - from) * (f + 0.5f * Mathf.Sin(f * Mathf.PI));
	}
}

// Stand-in for NGUI 2.x TweenPosition: tweens the local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	protected override void OnUpdate(float f)
	{
		transform.localPosition = Vector3.Lerp(from, to, f);
	}
}

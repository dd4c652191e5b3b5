// Stand-in for NGUI 2.x TweenAlpha: tweens the alpha of the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;

	protected override void OnUpdate(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		Color c = widget.color;
		c.a = Mathf.Lerp(from, to, f);
		widget.color = c;
	}
}

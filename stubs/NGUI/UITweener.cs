// Stand-in for NGUI 2.x UITweener: runs from its start to its end over `duration` seconds of real time (NGUI's tweens
// ignore Time.timeScale) while enabled; at the end it sends callWhenFinished to eventReceiver (if set) and disables
// itself, unless the callback has started it again.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
	}

	public enum Style
	{
		/// <summary>
		/// NGUI also has Loop and PingPong.
		/// </summary>
		Once,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;

	// Back to the start, shown at once.
	public void Reset()
	{
		factor = 0;
		Sample(0);
	}

	void Update()
	{
		factor = duration > 0 ? factor + Engine.FrameTime / duration : 1;
		if (style == Style.Once && factor >= 1) {
			factor = 1;
			Sample(1);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			if (factor == 1) enabled = false;
		} else {
			Sample(factor);
		}
	}

	void Sample(float f)
	{
		if (method == Method.EaseIn) f = 1 - (float)System.Math.Sin(0.5 * System.Math.PI * (1 - f));
		OnUpdate(f);
	}

	// Shows the tween at f (0 = from, 1 = to).
	protected abstract void OnUpdate(float f);
}

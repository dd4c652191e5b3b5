// Stand-in for NGUI 2.x UISlider: a value from 0 to 1; a change is sent to eventReceiver's functionName with the value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField]
	float rawValue = 1;

	public float sliderValue
	{
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == rawValue) return;
			rawValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

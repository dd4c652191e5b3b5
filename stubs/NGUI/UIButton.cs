// Stand-in for NGUI 2.x UIButton: a button that can be disabled (its collider then takes no input) and greys its widget.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	Color normalColor;
	bool normalColorKnown;

	public bool isEnabled
	{
		set
		{
			if (collider != null) collider.enabled = value;
			UpdateColor(value, false);
		}
	}

	// Shows the enabled or the disabled colour (at once either way: nothing is drawn, so there is no fade to watch).
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		if (!normalColorKnown) {
			normalColor = widget.color;
			normalColorKnown = true;
		}
		widget.color = shouldBeEnabled ? normalColor : Color.grey;
	}
}

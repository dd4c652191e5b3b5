using UnityEngine;

// Turns the NGUI messages of its button into events: ClickHandler on a click, ReleaseHandler when the press ends.
public class UIButtonEventDispatcher : MonoBehaviour
{
	public delegate void EventHandler(GameObject sender);

	public event EventHandler ClickHandler;

	public event EventHandler ReleaseHandler;

	private void OnClick()
	{
		if (ClickHandler != null) ClickHandler(gameObject);
	}

	private void OnPress(bool isPressed)
	{
		if (!isPressed && ReleaseHandler != null) ReleaseHandler(gameObject);
	}
}

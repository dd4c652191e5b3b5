using UnityEngine;

public class UIButtonEventDispatcher : MonoBehaviour
{
	public delegate void EventHandler(GameObject sender);

	public event EventHandler ClickHandler;

	public event EventHandler ReleaseHandler;
}

/*
 * Button click handler that forwards to the popup controller's ClosePressed.
 */
using UnityEngine;

public class PopupCancel : MonoBehaviour 
{
	public PopupController popController;

	public void OnClick()
	{
		popController.ClosePressed();
	}
}

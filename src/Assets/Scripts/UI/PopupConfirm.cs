/*
 * Button click handler that forwards to the popup controller's ConfirmPressed.
 */
using UnityEngine;

public class PopupConfirm : MonoBehaviour {

	public PopupController popController;
	
	public void OnClick()
	{
		popController.ConfirmPressed();
	}
}

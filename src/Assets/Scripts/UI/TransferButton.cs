/*
 * Opens the transfer popup on click. When the popup closes with Confirm or Close, it refreshes the
 * linked tab host's current tab if one is assigned; Cancel does nothing.
 */
using UnityEngine;

public class TransferButton : MonoBehaviour
{
	[SerializeField] UITabHost tabHost;
	
	public TransferButton()
	{
	}
	
	public virtual void OnClick()
	{
		Manager.PopupManager.ShowPopup(PopupType.Transfer, new PopupController.PopupHandler(OnShopPopupClose));
	}
	
	public void OnShopPopupClose(PopupResponse response)
	{
		switch (response)
		{
			case PopupResponse.Confirm:
				if (tabHost != null)
				{
					tabHost.RefreshCurrentTab();
				}
				break;
			case PopupResponse.Cancel:
				break;
			case PopupResponse.Close:
				if (tabHost != null) 
				{
					tabHost.RefreshCurrentTab();
				}				
				break;
		}
	}
}

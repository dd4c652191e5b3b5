/*
 * Opens the configured popup on click. When that popup closes with Confirm or Close, it refreshes
 * the current tab of the linked tab host if one is assigned; Cancel leaves the tab as it is.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour 
{
	[SerializeField] PopupType popup;
    [SerializeField] UITabHost tabHost;
	
	public BuyButton()
	{
	}
	
	public virtual void OnClick()
	{
		Manager.PopupManager.ShowPopup(popup, new PopupController.PopupHandler(OnShopPopupClose));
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

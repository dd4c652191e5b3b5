using UnityEngine;

public class PopupManager : MonoBehaviour
{
	public bool IsShowing
	{
		get { throw new System.NotImplementedException(); }
	}

	public PopupController ShowPopup(PopupController.PopupHandler handler, Definition def)
	{
		throw new System.NotImplementedException();
	}

	public PopupController ShowPopup(PopupType type, PopupController.PopupHandler handler)
	{
		throw new System.NotImplementedException();
	}

	public PopupController ShowPopup(PopupType type, PopupController.PopupHandler handler, Configuration config, Definition def)
	{
		throw new System.NotImplementedException();
	}

	public void HidePopup(int ticket)
	{
		throw new System.NotImplementedException();
	}

	public void HideLastPopup()
	{
		throw new System.NotImplementedException();
	}

	public void ForceHidePopup(PopupType type)
	{
		throw new System.NotImplementedException();
	}

	public void OnPopupShowFinished(PopupController popup)
	{
		throw new System.NotImplementedException();
	}

	public void OnPopupHideFinished(PopupController popup)
	{
		throw new System.NotImplementedException();
	}
}

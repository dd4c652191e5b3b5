using System.Collections.Generic;
using UnityEngine;

// Opens popups by PopupType, from the scene's PopupRoot preload list or else from Resources "Prefabs/Popups/<PopupType>",
// under the PopupRoot when the scene has one; gives each a ticket and hides them by ticket, by type or the last shown.
public class PopupManager : MonoBehaviour
{
	private List<PopupController> popups = new List<PopupController>();
	private int lastTicket;

	public bool IsShowing
	{
		get
		{
			// Popups destroyed elsewhere compare equal to null and are dropped first, so they
			// never count as showing.
			popups.RemoveAll(delegate(PopupController p) { return !p; });
			return popups.Count > 0;
		}
	}

	// The definition's key is the PopupType number; any other key (a store message's reason) opens the message popup.
	public PopupController ShowPopup(PopupController.PopupHandler handler, Definition def)
	{
		PopupType type = PopupType.Massage;
		// Id 0, or a number that is not a defined PopupType, falls back to the message popup.
		if (def.Id > 0 && System.Enum.IsDefined(typeof(PopupType), def.Id))
		{
			type = (PopupType)def.Id;
		}
		return ShowPopup(type, handler, null, def);
	}

	public PopupController ShowPopup(PopupType type, PopupController.PopupHandler handler)
	{
		return ShowPopup(type, handler, null, new Definition(((int)type).ToString()));
	}

	public PopupController ShowPopup(PopupType type, PopupController.PopupHandler handler, Configuration config, Definition def)
	{
		PopupRoot root = FindObjectOfType<PopupRoot>();
		PopupController prefab = null;
		if (root != null)
		{
			foreach (PopupController preloaded in root.preloadPopupList)
			{
				// When several preloads share a type, the last one wins.
				if (preloaded.GetPopupType() == type) prefab = preloaded;
			}
		}
		if (prefab == null)
		{
			// The path uses the enum name. For example, PopupType.Pause loads
			// "Prefabs/Popups/Pause".
			prefab = ((GameObject)Resources.Load("Prefabs/Popups/" + type)).GetComponent<PopupController>();
		}
		PopupController popup = (PopupController)Instantiate(prefab);
		if (root != null)
		{
			popup.transform.parent = root.transform;
		}
		// Tickets start at 1 and keep rising for the manager's life, so no popup gets ticket 0.
		popup.showTicket = ++lastTicket;
		if (config == null)
		{
			popup.SetupPopUp(handler, def);
		}
		else
		{
			popup.SetupPopUp(handler, config, def);
		}
		// The popup is listed before Show, so HideLastPopup and IsShowing see it while it animates
		// in.
		popups.Add(popup);
		popup.Show();
		return popup;
	}

	public void HidePopup(int ticket)
	{
		// Hide removes the popup from the list, so the loop walks a copy.
		foreach (PopupController popup in popups.ToArray())
		{
			if (popup.showTicket == ticket) Hide(popup);
		}
	}

	public void HideLastPopup()
	{
		if (IsShowing) Hide(popups[popups.Count - 1]);
	}

	public void ForceHidePopup(PopupType type)
	{
		foreach (PopupController popup in popups.ToArray())
		{
			if (popup && popup.GetPopupType() == type) Hide(popup);
		}
	}

	private void Hide(PopupController popup)
	{
		// The popup leaves the list as it starts hiding, so it no longer counts as showing. The
		// removal in OnPopupHideFinished then finds nothing.
		popups.Remove(popup);
		if (popup) popup.Hide();
	}

	public void OnPopupShowFinished(PopupController popup)
	{
		popup.FinishShow();
	}

	public void OnPopupHideFinished(PopupController popup)
	{
		popups.Remove(popup);
		popup.FinishHide();
	}
}

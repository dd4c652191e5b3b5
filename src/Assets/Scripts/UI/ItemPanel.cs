using UnityEngine;
using System.Collections.Generic;

// The item slots of the battle screen: they show the player's in-game items that are left, in order, the other slots
// locked; set up at the start and again when an item button is released. A demo slot (the tutorial's) is left alone.
public class ItemPanel : MonoBehaviour
{
	public SlotItemButton[] slotItemButtons;

	private void Start()
	{
		OnReleaseItemButton();
	}

	public void OnReleaseItemButton()
	{
		int slot = 0;
		foreach (KeyValuePair<string, int> item in Manager.UserProfileManager.GetSelectedProfile().InGameItemQty)
		{
			if (item.Value > 0 && slot < slotItemButtons.Length)
			{
				if (!slotItemButtons[slot].demoItem)
				{
					slotItemButtons[slot].SetupButton(Manager.ItemConfig.GetDefinitionByInternalKey(item.Key));
				}
				slot++;
			}
		}
		for (; slot < slotItemButtons.Length; slot++)
		{
			if (!slotItemButtons[slot].demoItem)
			{
				slotItemButtons[slot].LockButton();
			}
		}
	}
}

using UnityEngine;

// An in-game item slot of the battle screen: a tap uses its item through the ItemManager (the slot locks when the
// player has no more of it) and calls slotItemHandler. A demo item (the tutorial's) is not the player's: the tap only
// calls the handler.
public class SlotItemButton : MonoBehaviour
{
	private const string LOCK_ICON = "icon_lock";

	public delegate void SlotItemHandler(string itemKey);

	public SlotItemHandler slotItemHandler;
	public bool demoItem;
	public UISprite icon;
	public ItemManager itemManager;

	private string itemKey;

	public void SetupButton(Definition def)
	{
		itemKey = def.Key;
		icon.spriteName = def.GetAttributeValue("icon");
		collider.enabled = true;
	}

	public void DisableButton(bool disable)
	{
		collider.enabled = !disable;
	}

	public void LockButton()
	{
		itemKey = null;
		icon.spriteName = LOCK_ICON;
		collider.enabled = false;
	}

	private void OnClick()
	{
		if (itemKey == null)
		{
			return;
		}
		string used = itemKey;
		if (!demoItem)
		{
			if (!itemManager.UseSlotItem(used))
			{
				return;
			}
			if (Manager.UserProfileManager.GetSelectedProfile().InGameItemQty[used] == 0)
			{
				LockButton();
			}
		}
		if (slotItemHandler != null)
		{
			slotItemHandler(used);
		}
	}
}

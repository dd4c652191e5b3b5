using UnityEngine;

// An item slot button of the battle screen.
public class SlotItemButton : MonoBehaviour
{
	public delegate void SlotItemHandler(string itemKey);

	public SlotItemHandler slotItemHandler;
	public bool demoItem;

	public void SetupButton(Definition def)
	{
		throw new System.NotImplementedException();
	}

	public void DisableButton(bool disable)
	{
		throw new System.NotImplementedException();
	}

	public void LockButton()
	{
		throw new System.NotImplementedException();
	}
}

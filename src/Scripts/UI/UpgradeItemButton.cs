using UnityEngine;

// The upgrade menu's button for an item: items have no level, so the level label shows the quantity held.
public class UpgradeItemButton : UpgradeButton
{
	public override void RefreshButton()
	{
		base.RefreshButton();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		int qty;
		if (!profile.InGameItemQty.TryGetValue(def.Key, out qty))
		{
			profile.BeforeGameItemQty.TryGetValue(def.Key, out qty);
		}
		levelLabel.text = Localization.instance.Get("txt_Quantity") + " " + qty;
	}
}

using UnityEngine;

// When the hero's or the home portal's life runs out, offers the player (once a battle, with a gem to pay) to revive it:
// the battle waits, every unit frozen and the unit held at full life, for the Revive popup's answer; on a refusal the
// unit dies after all.
public class ReviveManager : MonoBehaviour
{
	/// <summary>
	/// One gem is taken for each revive, and only when the player confirms.
	/// </summary>
	private const int REVIVE_PRICE = 1;

	private Character reviving;
	private bool offered;

	public void StartReviveProcess(object sender)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// With no gem, or after the one offer this battle, nothing happens here. The unit's life
		// is left as the caller left it.
		if (offered || profile.Gems < REVIVE_PRICE)
		{
			return;
		}
		offered = true;
		reviving = (Character)sender;
		reviving.Hp = reviving.MaxHp;
		FreezeUnits(true);

		Localization loc = Localization.instance;
		DropItemsManager dropItems = GetComponent<DropItemsManager>();
		Definition def = new Definition(((int)PopupType.Revive).ToString());
		def.AttributeMap = Utils.Hash("Title", loc.Get("txt_ReviveTitle"), "Message", loc.Get("txt_ReviveMsg"),
			PopupController.KEY_OK_BTN_LABEL, loc.Get("txt_Revive"), "CancelButtonLabel", loc.Get("txt_GiveUp"),
			"PickedCoinNum", dropItems.CollectedCoins.ToString(), "revivePotionQty", profile.Gems.ToString());
		if (dropItems.PickedList.Count > 0)
		{
			def.AttributeMap["PickedItemIcons"] = dropItems.GetPickedItemIcons(false);
		}
		Manager.PopupManager.ShowPopup(ReviveResponse, def);
	}

	private void ReviveResponse(PopupResponse response)
	{
		// Any other answer is ignored, so the units stay frozen until one of these three comes.
		if (response != PopupResponse.Confirm && response != PopupResponse.Cancel && response != PopupResponse.Close)
		{
			return;
		}
		FreezeUnits(false);
		if (response == PopupResponse.Confirm)
		{
			UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
			// The gem is charged only after the units are unfrozen and the player has confirmed.
			// The unit keeps the full life it was given.
			profile.Gems -= REVIVE_PRICE;
			profile.SaveUserProfile();
		}
		else
		{
			// Damage equal to its whole life kills the unit the offer saved.
			reviving.DealDamage(reviving.Hp);
		}
	}

	private void FreezeUnits(bool freeze)
	{
		UnitCounter counter = GetComponent<UnitManager>().UnitCounter;
		foreach (Character character in counter.PlayerSpawnList.Values)
		{
			character.TriggerFreezeUnit(freeze);
		}
		foreach (Character character in counter.EnemySpawnList.Values)
		{
			character.TriggerFreezeUnit(freeze);
		}
	}
}

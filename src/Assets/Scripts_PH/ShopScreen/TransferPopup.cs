using UnityEngine;

// The transfer popup: gems to cookies, 100 cookies a gem; More and Less choose the gems (1 to all the player has), OK
// transfers them through M2Wrapper.
public class TransferPopup : MessagePopup
{
	[SerializeField]
	private UILabel gemLabel;
	[SerializeField]
	private UILabel cookieLabel;

	private int gems = 1;

	public override void SetupPopUp(PopupHandler pHandler, Definition pDef)
	{
		base.SetupPopUp(pHandler, pDef);
		ShowGems();
	}

	public void MoreGems()
	{
		if (gems < Manager.UserProfileManager.GetSelectedProfile().Gems) gems++;
		ShowGems();
	}

	public void LessGems()
	{
		if (gems > 1) gems--;
		ShowGems();
	}

	private void ShowGems()
	{
		gemLabel.text = gems.ToString();
		cookieLabel.text = (gems * 100).ToString();
	}

	// Only what the player has is transferred; short of gems, OK does nothing.
	public override void ConfirmPressed()
	{
		if (isReady && isShowing && gems <= Manager.UserProfileManager.GetSelectedProfile().Gems)
		{
			Manager.M2Wrapper.TransferGemToCookie(gems);
			base.ConfirmPressed();
		}
	}
}

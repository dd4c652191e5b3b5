/*
 * Offers to unlock a dungeon for coins or gems: SetupPopUp reads the dungeon's currency, price and
 * texts from its definition and decides from the selected profile's balance whether the price is
 * affordable. ConfirmPressed then calls UnlockDungeon, reports Confirm and hides the popup.
 * UnlockDungeon charges through the upgrade manager and reverses the charge if the result is
 * negative; otherwise it sets the dungeon's progress to 1 and saves the profile. Show and Hide use
 * an optional scale tween, and FinishHide destroys the GameObject.
 */
using System;
using UnityEngine;

public class DungeonPopup : PopupController
{
	private const string KEY_BUY_UNIT = "buyUnit";
	private const string KEY_UNLOCK_PRICE = "unlockPrice";
	[SerializeField]
	private TweenScaleWithBounce animationObject;
	[SerializeField]
	private UISprite screenPlane;
	[SerializeField]
	private UISprite dungeonIcon;
	[SerializeField]
	private UISprite unitIcon;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel descriptionLabel;
	[SerializeField]
	private UILabel priceLabel;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private UIEnhancedImageButton buyButton;
	[SerializeField]
	private UILabel buyButtonLabel;
	private Definition def;
	private Configuration config;
	/// <summary>
	/// Stays 0 when the dungeon is already unlocked, which selects the OK-only layout.
	/// </summary>
	private int unlockPrice;
	/// <summary>
	/// True when the price exceeds the balance in buyUnit; it does not track whether the dungeon
	/// itself is unlocked.
	/// </summary>
	private bool isLocked;
	private bool comingSoon;
	private UserProfileManager userProfileMgr;
	private int dungeonID = 1;
	private BuyUnit buyUnit = BuyUnit.Gems;

	public override PopupType GetPopupType()
	{
		return PopupType.Dungeon;
	}

	public override void SetupPopUp(PopupController.PopupHandler pHandler, Definition pDef)
	{
		this.userProfileMgr = Manager.UserProfileManager;
		this.def = pDef;
		this.responseHandler = pHandler;
		Localization locale = Localization.instance;
		if (this.def.AttributeMap["ComingSoon"] != null)
		{
			this.comingSoon = bool.Parse(this.def.GetAttributeValue("ComingSoon"));
		}
		// buyUnit must name a BuyUnit member, or Enum.Parse throws.
		this.buyUnit = (BuyUnit)Enum.Parse(typeof(BuyUnit), this.def.GetAttributeValue(KEY_BUY_UNIT));
		this.unitIcon.spriteName = ((this.buyUnit != BuyUnit.Coins) ? "icon_gems" : "cookie_big");
		this.nameLabel.text = Localization.instance.Get(this.def.GetAttributeValue("DisplayName"));
		if (!Manager.UserProfileManager.GetSelectedProfile().IsDungeonUnlocked(pDef.Id))
		{
			this.unlockPrice = int.Parse(this.def.GetAttributeValue(KEY_UNLOCK_PRICE));
			// For example, a price of 50 with 30 coins gives 50 > 30, so isLocked is true and the
			// buy button is disabled.
			if (this.buyUnit == BuyUnit.Coins)
			{
				this.isLocked = (this.unlockPrice > Manager.UserProfileManager.GetSelectedProfile().Coins);
			}
			else if (this.buyUnit == BuyUnit.Gems)
			{
				this.isLocked = (this.unlockPrice > Manager.UserProfileManager.GetSelectedProfile().Gems);
			}
		}
		else
		{
			this.isLocked = false;
		}
		this.dungeonIcon.spriteName = this.def.GetAttributeValue("icon_on");
		this.dungeonID = this.def.Id;
		this.descriptionLabel.text = this.def.GetAttributeValue("Description");
		if (this.isLocked)
		{
			this.buyButton.enabled = false;
			// The message's placeholder gets the localized currency name, looked up under
			// txt_Coins or txt_Gems.
			this.messageLabel.text = string.Format(locale.Get("txt_DungeonNotEnoughCoins"), locale.Get("txt_" + Enum.GetName(typeof(BuyUnit), this.buyUnit)));
		}
		else
		{
			this.buyButton.enabled = true;
			// Free or already unlocked: only OK is offered, and the price and currency icon are
			// hidden.
			if (this.unlockPrice == 0)
			{
				if (this.comingSoon)
				{
					this.messageLabel.text = " ";
				}
				else
				{
					this.messageLabel.text = locale.Get("txt_DungeonUnlocked1");
				}
				this.buyButtonLabel.text = locale.Get("txt_OK");
				this.priceLabel.enabled = false;
				this.unitIcon.enabled = false;
			}
			else
			{
				this.priceLabel.text = this.unlockPrice.ToString();
				this.messageLabel.text = locale.Get("txt_DungeonUnlocked2");
			}
		}
		this.isReady = true;
	}

	public override void Show()
	{
		base.GetComponent<UIPanel>().enabled = true;
		this.screenPlane.enabled = false;
		this.screenPlane.gameObject.active = true;
		this.isShowing = true;
		this.isReady = false;
		if (this.animationObject)
		{
			this.animationObject.eventReceiver = base.gameObject;
			this.animationObject.callWhenFinished = "OnShowAnimationEnd";
			this.animationObject.reverseTween = false;
			this.animationObject.Reset();
			this.animationObject.enabled = true;
		}
		else
		{
			this.OnShowAnimationEnd();
		}
	}

	public override void Hide()
	{
		this.screenPlane.enabled = false;
		this.isReady = false;
		if (this.animationObject)
		{
			this.animationObject.eventReceiver = base.gameObject;
			this.animationObject.callWhenFinished = "OnHideAnimationEnd";
			this.animationObject.reverseTween = true;
			this.animationObject.Reset();
			this.animationObject.enabled = true;
		}
		else
		{
			this.OnHideAnimationEnd();
		}
	}

	public override void FinishShow()
	{
		this.screenPlane.enabled = true;
		base.FinishShow();
	}

	public override void FinishHide()
	{
		base.GetComponent<UIPanel>().enabled = false;
		this.screenPlane.gameObject.active = false;
		base.FinishHide();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void ConfirmPressed()
	{
		// Ignores presses while isReady or isShowing is false, as during show and hide
		// transitions.
		if (this.isReady && this.isShowing)
		{
			this.UnlockDungeon();
			if (this.responseHandler != null)
			{
				this.responseHandler(PopupResponse.Confirm);
			}
			Manager.PopupManager.HidePopup(this.showTicket);
		}
	}

	public void UnlockDungeon()
	{
		if (this.isLocked)
		{
			return;
		}
		// Purchase charges unlockPrice in buyUnit; a negative return is taken as failure, and the
		// same amount is passed back negated to undo it.
		int num = Manager.UpgradeManager.Purchase(this.buyUnit, this.unlockPrice);
		if (num < 0)
		{
			Manager.UpgradeManager.Purchase(this.buyUnit, -this.unlockPrice);
		}
		else if (!this.userProfileMgr.GetSelectedProfile().IsDungeonUnlocked(this.dungeonID))
		{
			this.userProfileMgr.GetSelectedProfile().LevelProgress[this.dungeonID] = 1;
			this.userProfileMgr.GetSelectedProfile().SaveUserProfile();
		}
	}
}

/*
 * Builds and runs the daily-reward popup: SetupPopUp fills the texts and arranges the OK, cancel
 * and close buttons from a definition's attributes, then lays out seven day tiles from the gift
 * configuration, marking the one that matches the manager's current award. Show and Hide drive an
 * optional scale tween whose finish message is sent back to this object, or call the end handlers
 * at once when no tween is set. FinishHide destroys the popup's GameObject, so each instance is
 * shown once. The press overrides pass a press to the base class only while the matching button's
 * GameObject is active.
 */
using System;
using UnityEngine;

public class DailyRewardPopup : PopupController
{
	[SerializeField]
	private UISprite screenPlane;
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel message;
	[SerializeField]
	private UILabel okButtonLabel;
	[SerializeField]
	private UILabel cancelButtonLabel;
	[SerializeField]
	private UIImageButton okButton;
	[SerializeField]
	private UIImageButton cancelButton;
	[SerializeField]
	private UIImageButton closeButton;
	[SerializeField]
	private TweenScaleWithBounce animationObject;
	[SerializeField]
	private Transform dayContent;
	[SerializeField]
	private DailyRewardContent dailyRewardContent;
	[SerializeField]
	private PopupType popupType = PopupType.DailyReward;
	private Definition def;
	private Configuration config;
	private int imageScale = 0x47;

	public override PopupType GetPopupType()
	{
		return this.popupType;
	}

	public override void SetupPopUp(PopupController.PopupHandler pHandler, Definition pDef)
	{
		this.responseHandler = pHandler;
		this.def = pDef;
		// Each attribute is optional; a null entry leaves the label's existing text as it is.
		if (pDef.AttributeMap["Title"] != null)
		{
			this.title.text = pDef.GetAttributeValue("Title");
		}
		if (pDef.AttributeMap["Message"] != null)
		{
			this.message.text = pDef.GetAttributeValue("Message");
		}
		// With an OK label, the OK button is centred and the close button shown, while the cancel
		// button stays active with its target disabled and a blank label; a later
		// CancelButtonLabel overrides this layout.
		if (pDef.AttributeMap[KEY_OK_BTN_LABEL] != null)
		{
			this.okButtonLabel.text = pDef.GetAttributeValue(KEY_OK_BTN_LABEL);
			this.okButton.transform.localPosition = new Vector3(0f, -168f, 0f);
			this.closeButton.target.enabled = true;
			this.closeButton.gameObject.active = true;
			this.cancelButton.target.enabled = false;
			this.cancelButton.gameObject.active = true;
			this.cancelButtonLabel.text = " ";
		}
		else
		{
			// Without an OK label, the whole OK button hierarchy is hidden, which also makes
			// ConfirmPressed ignore presses.
			this.okButton.gameObject.SetActiveRecursively(false);
		}
		// Two-button layout: cancel on the left at x -75, OK on the right at x 75, and the close
		// button hidden.
		if (pDef.AttributeMap["CancelButtonLabel"] != null)
		{
			this.cancelButton.transform.localPosition = new Vector3(-75f, -168f, 0f);
			this.okButton.transform.localPosition = new Vector3(75f, -168f, 0f);
			this.closeButton.target.enabled = false;
			this.closeButton.gameObject.active = false;
			this.cancelButton.target.enabled = true;
			this.cancelButton.gameObject.active = true;
			this.cancelButtonLabel.text = pDef.GetAttributeValue("CancelButtonLabel");
		}
		else
		{
			this.cancelButton.gameObject.SetActiveRecursively(false);
		}
		// Applied last, so it overrides the close-button state chosen above; bool.Parse throws on
		// any text other than true or false, ignoring case.
		if (this.closeButton != null && pDef.AttributeMap["CloseButtonVisible"] != null)
		{
			bool closeVisible = bool.Parse((string)pDef.AttributeMap["CloseButtonVisible"]);
			this.closeButton.target.enabled = closeVisible;
			this.closeButton.gameObject.active = closeVisible;
		}
		// Days are looked up in the gift configuration by their number as a string, "1" to "7".
		for (int i = 1; i <= 7; i++)
		{
			DailyRewardContent content = (DailyRewardContent)UnityEngine.Object.Instantiate(this.dailyRewardContent);
			Transform dayTransform = content.gameObject.transform;
			dayTransform.parent = this.dayContent.transform;
			dayTransform.localScale = Vector3.one;
			Vector3 position = Vector3.zero;
			// Ceil(3.5) is 4, so tiles sit 120 apart and centre on day 4: day 1 is at x -360, day
			// 4 at 0 and day 7 at 360.
			position.x = (i - Mathf.Ceil(3.5f)) * 120f;
			dayTransform.localPosition = position;
			// Only the day equal to the manager's AwardGift is marked complete.
			bool isComplete = (Manager.DailyRewardManager.AwardGift == i) ? true : false;
			content.SetupContent(Manager.GiftConfig.GetDefinitionByInternalKey(i.ToString()), isComplete);
		}
		this.isReady = true;
	}

	/// <summary>
	/// Handles text and buttons like the two-argument overload, but it neither hides missing
	/// buttons nor builds the day tiles, and it does not use the configuration.
	/// </summary>
	public override void SetupPopUp(PopupController.PopupHandler pHandler, Configuration pConfig, Definition pDef)
	{
		this.responseHandler = pHandler;
		if (pDef.AttributeMap["Title"] != null)
		{
			this.title.text = pDef.GetAttributeValue("Title");
		}
		if (pDef.AttributeMap["Message"] != null)
		{
			this.message.text = pDef.GetAttributeValue("Message");
		}
		if (pDef.AttributeMap[KEY_OK_BTN_LABEL] != null)
		{
			this.okButtonLabel.text = pDef.GetAttributeValue(KEY_OK_BTN_LABEL);
			this.okButton.transform.localPosition = new Vector3(0f, -168f, 0f);
			this.closeButton.target.enabled = true;
			this.closeButton.gameObject.active = true;
			this.cancelButton.target.enabled = false;
			this.cancelButton.gameObject.active = true;
			this.cancelButtonLabel.text = " ";
		}
		if (pDef.AttributeMap["CancelButtonLabel"] != null)
		{
			this.cancelButton.transform.localPosition = new Vector3(-75f, -168f, 0f);
			this.okButton.transform.localPosition = new Vector3(75f, -168f, 0f);
			this.closeButton.target.enabled = false;
			this.closeButton.gameObject.active = false;
			this.cancelButton.target.enabled = true;
			this.cancelButton.gameObject.active = true;
			this.cancelButtonLabel.text = pDef.GetAttributeValue("CancelButtonLabel");
		}
		this.isReady = true;
	}

	public override void Show()
	{
		base.GetComponent<UIPanel>().enabled = true;
		this.screenPlane.enabled = true;
		this.screenPlane.gameObject.active = true;
		this.isShowing = true;
		this.isReady = false;
		// With a tween, OnShowAnimationEnd is sent to this object when the scale animation ends;
		// Reset restarts the tween from its beginning.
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
		// A null button does not block the press, but an existing, inactive button does.
		if (!(this.okButton != null) || this.okButton.gameObject.active)
		{
			base.ConfirmPressed();
		}
	}

	public override void CancelPressed()
	{
		if (!(this.cancelButton != null) || this.cancelButton.gameObject.active)
		{
			base.CancelPressed();
		}
	}

	public override void ClosePressed()
	{
		if (!(this.closeButton != null) || this.closeButton.gameObject.active)
		{
			base.ClosePressed();
		}
	}
}

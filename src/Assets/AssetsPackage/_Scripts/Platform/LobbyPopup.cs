/*
 * Shows a configurable lobby message popup whose icon, texts, message placement and buttons all
 * come from optional definition attributes. When CountDownSecond is set, FinishShow starts a
 * linear iTween from 0 to that many seconds, which refreshes the remaining-time label on each
 * update. When the tween completes, the popup hides itself, and FinishHide reports Timesup to the
 * response handler before destroying the GameObject; a popup closed before the countdown ends
 * reports no Timesup here. Show and Hide use an optional scale tween.
 */
using System;
using UnityEngine;
using System.Globalization;

public class LobbyPopup : PopupController
{
	private const float COUNT_DOWN_LIMIT = 60f;
	[SerializeField]
	private UISprite popupIcon;
	[SerializeField]
	private UISprite screenPlane;
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel message;
	[SerializeField]
	private UISprite messageIcon;
	[SerializeField]
	private UILabel countDownMessage;
	[SerializeField]
	private UILabel iconMessage;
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
	public LobbyPopup.TimesUpHandler timesupHandler;
	private Definition def;
	private Configuration config;
	/// <summary>
	/// Countdown length in seconds; it stays 0 when the attribute is absent, which disables the
	/// timer.
	/// </summary>
	private float countDownLimit;
	/// <summary>
	/// Set only by CompleteCountDown, so FinishHide can tell a timeout from an ordinary close.
	/// </summary>
	private bool isCompleteCountDown;

	public override PopupType GetPopupType()
	{
		return PopupType.Lobby;
	}

	public override void SetupPopUp(PopupController.PopupHandler pHandler, Definition pDef)
	{
		this.SetupPopUp(pHandler, null, pDef);
	}

	public override void SetupPopUp(PopupController.PopupHandler pHandler, Configuration pConfig, Definition pDef)
	{
		this.responseHandler = pHandler;
		if (pDef.AttributeMap["PopupIcon"] != null)
		{
			this.popupIcon.spriteName = pDef.GetAttributeValue("PopupIcon");
			this.popupIcon.MakePixelPerfect();
		}
		else
		{
			this.popupIcon.enabled = false;
		}
		if (pDef.AttributeMap["Title"] != null)
		{
			this.title.text = pDef.GetAttributeValue("Title");
		}
		else
		{
			this.title.text = " ";
		}
		if (pDef.AttributeMap["Message"] != null)
		{
			this.message.text = pDef.GetAttributeValue("Message");
		}
		if (pDef.AttributeMap["MessagePosition"] != null)
		{
			string[] position = pDef.GetAttributeValue("MessagePosition").Split(new char[]
			{
				','
			});
			if (position.Length == 2)
			{
				// MessagePosition is "x,y" in the invariant culture, with z fixed at -1; any other
				// number of parts is ignored.
				this.message.transform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), -1f);
			}
		}
		if (pDef.AttributeMap["MessageLineWidth"] != null)
		{
			this.message.lineWidth = int.Parse(pDef.GetAttributeValue("MessageLineWidth"));
		}
		if (pDef.AttributeMap["MessagePivot"] != null)
		{
			// The pivot name is matched ignoring case, so "left" gives Pivot.Left; an unknown name
			// throws.
			this.message.pivot = (UIWidget.Pivot)Enum.Parse(typeof(UIWidget.Pivot), pDef.GetAttributeValue("MessagePivot"), true);
		}
		if (pDef.AttributeMap["CountDownSecond"] != null)
		{
			// Parsed as whole seconds, so "30" shows 30 until the timer starts.
			this.countDownLimit = int.Parse(pDef.GetAttributeValue("CountDownSecond"));
			this.countDownMessage.text = this.countDownLimit.ToString();
		}
		else
		{
			this.countDownMessage.text = " ";
		}
		if (pDef.AttributeMap["MessageIcon"] != null)
		{
			this.messageIcon.spriteName = pDef.GetAttributeValue("MessageIcon");
			this.messageIcon.enabled = true;
		}
		else
		{
			this.messageIcon.enabled = false;
		}
		if (pDef.AttributeMap["IconMessage"] != null)
		{
			this.iconMessage.text = pDef.GetAttributeValue("IconMessage");
		}
		else
		{
			this.iconMessage.text = " ";
		}
		// Same button scheme as the other popups, but at y 0, with the two-button layout placing
		// the buttons at x -120 and 120.
		if (pDef.AttributeMap[KEY_OK_BTN_LABEL] != null)
		{
			this.okButtonLabel.text = pDef.GetAttributeValue(KEY_OK_BTN_LABEL);
			this.okButton.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.closeButton.target.enabled = true;
			this.closeButton.gameObject.active = true;
			this.cancelButton.target.enabled = false;
			this.cancelButton.gameObject.active = true;
			this.cancelButtonLabel.text = " ";
		}
		if (pDef.AttributeMap["CancelButtonLabel"] != null)
		{
			this.cancelButton.transform.localPosition = new Vector3(-120f, 0f, 0f);
			this.okButton.transform.localPosition = new Vector3(120f, 0f, 0f);
			this.closeButton.target.enabled = false;
			this.closeButton.gameObject.active = false;
			this.cancelButton.target.enabled = true;
			this.cancelButton.gameObject.active = true;
			this.cancelButtonLabel.text = pDef.GetAttributeValue("CancelButtonLabel");
		}
		// The three visibility flags are applied after the label-based layout, so they override
		// it; a hidden cancel or OK button also gets a blank label.
		if (pDef.AttributeMap["CloseButtonVisible"] != null)
		{
			bool closeVisible = bool.Parse((string)pDef.AttributeMap["CloseButtonVisible"]);
			this.closeButton.target.enabled = closeVisible;
			this.closeButton.gameObject.active = closeVisible;
		}
		if (pDef.AttributeMap["CancelButtonVisible"] != null)
		{
			bool cancelVisible = bool.Parse((string)pDef.AttributeMap["CancelButtonVisible"]);
			this.cancelButton.target.enabled = cancelVisible;
			this.cancelButton.gameObject.active = cancelVisible;
			if (!cancelVisible)
			{
				this.cancelButtonLabel.text = " ";
			}
		}
		if (pDef.AttributeMap["OKButtonVisible"] != null)
		{
			bool okVisible = bool.Parse((string)pDef.AttributeMap["OKButtonVisible"]);
			this.okButton.target.enabled = okVisible;
			this.okButton.gameObject.active = okVisible;
			if (!okVisible)
			{
				this.okButtonLabel.text = " ";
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
		// The timer starts here rather than in Show, so it begins only when FinishShow runs.
		if (this.countDownLimit > 0f)
		{
			// The value runs from 0 to the limit over the same number of seconds, so the value
			// equals the seconds elapsed.
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				0,
				"to",
				this.countDownLimit,
				"time",
				this.countDownLimit,
				"easetype",
				iTween.EaseType.linear,
				"onupdate",
				"UpdateCountDown",
				"oncomplete",
				"CompleteCountDown"
			}));
		}
	}

	public override void FinishHide()
	{
		base.GetComponent<UIPanel>().enabled = false;
		this.screenPlane.gameObject.active = false;
		base.FinishHide();
		// Timesup is reported only after a completed countdown.
		if (this.isCompleteCountDown && this.responseHandler != null)
		{
			this.responseHandler(PopupResponse.Timesup);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void UpdateCountDown(float value)
	{
		// Remaining time rounded to whole seconds and clamped at 0: with a 10 s limit and a value
		// of 3.4, 6.6 remains and displays as 7.
		this.countDownMessage.text = Math.Max(0f, this.countDownLimit - value).ToString("0");
	}

	public void CompleteCountDown()
	{
		this.isCompleteCountDown = true;
		this.Hide();
	}

	public delegate void TimesUpHandler();
}

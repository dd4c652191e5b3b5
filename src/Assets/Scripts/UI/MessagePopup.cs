/*
 * SetupPopUp keeps the handler and definition, then applies each part only when its key is in the
 * definition's attribute map, so an absent key leaves the prefab's own text, sprite, position or
 * visibility. Button visibility is settled in order: the OK key shows OK and close, the Cancel key
 * then swaps close for Cancel, and the *Visible keys run last. Show and Hide play the same bounce
 * tween forwards or backwards and name the message it sends to this object when it ends;
 * FinishHide disables the panel and destroys the popup.
 */
using UnityEngine;
using System.Globalization;

// The message popup (Massage, Loading, Language): shows what its definition's keys give; a prefab needs only the parts its
// keys reach. An OK label shows OK and the close button; a Cancel label shows Cancel (beside OK) instead of the close button.
public class MessagePopup : PopupController
{
	[SerializeField]
	private PopupType popupType = PopupType.Massage;
	[SerializeField]
	private UISprite screenPlane;
	[SerializeField]
	private TweenScaleWithBounce animationObject;
	[SerializeField]
	private UISprite popupIcon;
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel message;
	[SerializeField]
	private UISprite image;
	[SerializeField]
	private UILabel imageText;
	[SerializeField]
	private UISprite banner;
	[SerializeField]
	private UILabel bannerText;
	[SerializeField]
	private Transform okButton;
	[SerializeField]
	private UILabel okButtonLabel;
	[SerializeField]
	private Transform cancelButton;
	[SerializeField]
	private UILabel cancelButtonLabel;
	[SerializeField]
	private Transform closeButton;

	private Definition def;

	public override PopupType GetPopupType()
	{
		return popupType;
	}

	public override void SetupPopUp(PopupHandler pHandler, Definition pDef)
	{
		responseHandler = pHandler;
		def = pDef;
		SetText(title, "Title");
		SetText(message, "Message");
		SetText(imageText, "ImageText");
		SetText(bannerText, "BannerText");
		SetText(okButtonLabel, KEY_OK_BTN_LABEL);
		SetText(cancelButtonLabel, "CancelButtonLabel");
		SetSprite(popupIcon, "PopupIcon");
		SetSprite(image, "Image");
		SetSprite(banner, "Banner");
		Place(title, "TitlePosition");
		Place(message, "MessagePosition");
		Place(image, "ImagePosition");
		Place(imageText, "ImageTextPosition");
		Place(okButton, "OKButtonPosition");
		if (def.AttributeMap["MessageLineWidth"] != null)
		{
			message.lineWidth = int.Parse(def.GetAttributeValue("MessageLineWidth"));
		}
		if (def.AttributeMap["MessageScale"] != null)
		{
			string[] scale = def.GetAttributeValue("MessageScale").Split(',');
			// MessageScale is "x,y", read with the invariant culture so "0.8,0.8" gives the same
			// scale under any device locale; z stays 1.
			message.transform.localScale = new Vector3(float.Parse(scale[0], CultureInfo.InvariantCulture), float.Parse(scale[1], CultureInfo.InvariantCulture), 1);
		}
		if (def.AttributeMap[KEY_OK_BTN_LABEL] != null)
		{
			okButton.gameObject.active = true;
			closeButton.gameObject.active = true;
		}
		// Runs after the OK branch, so a definition with both labels shows OK and Cancel with the
		// close button hidden.
		if (def.AttributeMap["CancelButtonLabel"] != null)
		{
			cancelButton.gameObject.active = true;
			closeButton.gameObject.active = false;
		}
		// The explicit flags come last and override the choices above, e.g. CloseButtonVisible
		// "true" brings the close button back beside Cancel.
		SetVisible(title, "TitleVisible");
		SetVisible(banner, "BannerVisible");
		SetVisible(closeButton, "CloseButtonVisible");
		SetVisible(cancelButton, "CancelButtonVisible");
		isReady = true;
	}

	private void SetText(UILabel label, string key)
	{
		if (def.AttributeMap[key] != null)
		{
			label.text = def.GetAttributeValue(key);
		}
	}

	private void SetSprite(UISprite sprite, string key)
	{
		if (def.AttributeMap[key] != null)
		{
			sprite.spriteName = def.GetAttributeValue(key);
			sprite.gameObject.active = true;
		}
	}

	private void Place(Component part, string key)
	{
		if (def.AttributeMap[key] != null)
		{
			// Positions are "x,y" in the invariant culture; a value with no comma throws at the
			// second index, and any parts past two are ignored.
			string[] position = def.GetAttributeValue(key).Split(',');
			part.transform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), -1);
		}
	}

	private void SetVisible(Component part, string key)
	{
		if (def.AttributeMap[key] != null)
		{
			// bool.Parse takes "true" or "false" in any case; other text throws.
			part.gameObject.active = bool.Parse(def.GetAttributeValue(key));
		}
	}

	public override void Show()
	{
		GetComponent<UIPanel>().enabled = true;
		screenPlane.enabled = true;
		isShowing = true;
		isReady = false;
		animationObject.eventReceiver = gameObject;
		animationObject.callWhenFinished = "OnShowAnimationEnd";
		animationObject.reverseTween = false;
		// Reset before enabling so each Show or Hide plays the tween from its start.
		animationObject.Reset();
		animationObject.enabled = true;
	}

	public override void Hide()
	{
		screenPlane.enabled = false;
		isReady = false;
		animationObject.eventReceiver = gameObject;
		animationObject.callWhenFinished = "OnHideAnimationEnd";
		animationObject.reverseTween = true;
		animationObject.Reset();
		animationObject.enabled = true;
	}

	public override void FinishHide()
	{
		GetComponent<UIPanel>().enabled = false;
		base.FinishHide();
		Destroy(gameObject);
	}
}

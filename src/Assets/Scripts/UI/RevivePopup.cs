/*
 * Shows the revive offer. SetupPopUp fills the title, message, button captions, counts and a
 * centered row of item icons from a Definition. Show and Hide play a scale tween forwards or
 * backwards, and its named callbacks hand control to the popup manager. FinishHide destroys the
 * object after the base class notification, so each instance is shown once.
 */
using UnityEngine;
using System.Xml.XPath;

public class RevivePopup : PopupController
{
	[SerializeField]
	UISprite screenPlane;

	[SerializeField]
	UILabel title;
	[SerializeField]
	UILabel message;

	[SerializeField]
	UILabel coinNum;
	[SerializeField]
	UILabel gemNum;

	[SerializeField]
	UILabel okButtonLabel;
	[SerializeField]
	UILabel cancelButtonLabel;

	[SerializeField]
	UIImageButton okButton;
	[SerializeField]
	UIImageButton cancelButton;

	[SerializeField]
	Transform itemPanel;
	[SerializeField]
	UISprite iconPrefab;

	[SerializeField]
	TweenScaleWithBounce animationObject;

	Definition def;
	Configuration config;
	int iconScale = 56;

	public override PopupType GetPopupType() 
	{
		return PopupType.Revive;
	}

	// read definition attributes into labels and icons
	public override void SetupPopUp(PopupHandler pHandler, Definition pDef)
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
            // An OK label alone keeps the cancel button's object active but disables its target
            // and blanks its caption. A CancelButtonLabel, checked next, re-enables it.
            this.cancelButton.target.enabled = false;
            this.cancelButton.gameObject.active = true;
            this.cancelButtonLabel.text = " ";
		}

		if (pDef.AttributeMap["CancelButtonLabel"] != null)
		{
            this.cancelButton.target.enabled = true;
            this.cancelButton.gameObject.active = true;      
    		this.cancelButtonLabel.text = pDef.GetAttributeValue("CancelButtonLabel");
		}								
		
		if (pDef.AttributeMap["PickedCoinNum"] != null)
		{
    		this.coinNum.text = " x " + pDef.GetAttributeValue("PickedCoinNum");
		}	
        
        if (pDef.AttributeMap["revivePotionQty"]!= null)
        {
            // The second count label shows the revive potion quantity, prefixed with " x ".
            this.gemNum.text = " x " + pDef.GetAttributeValue("revivePotionQty");
        }
        
        
		if (pDef.AttributeMap["PickedItemIcons"] != null)
		{
			string[] icons = pDef.GetAttributeValue("PickedItemIcons").Split(',');
			// Icons are centered on x = 0 with 64-unit spacing, so three icons sit at -64, 0 and
			// 64. Unlike the result popup, there is no cap on the count.
			int localX = -32 * (icons.Length - 1);
			for (int i=0; i < icons.Length; ++i) {
				UISprite icon = (UISprite) GameObject.Instantiate(iconPrefab);
				icon.spriteName = icons[i];
				icon.MakePixelPerfect();
				Transform t = icon.transform;
				t.parent = itemPanel;
				//rescale
				t.localScale = new Vector3(iconScale, t.localScale.y * (iconScale / t.localScale.x), 1);
				t.localPosition = new Vector3(localX, 0, 1);
				localX += 64;
			}
		}
		
		// Show clears this again until the tween ends and FinishShow sets it.
		isReady = true;
	}

	public override void Show()
	{
		GetComponent<UIPanel>().enabled = true;
		screenPlane.enabled = true;
		screenPlane.gameObject.active = true;
		isShowing = true; 
		isReady = false;
		
		if (animationObject) {
			animationObject.eventReceiver = gameObject;
			// The tween calls this method by name when it ends, so the string must match the
			// method's name.
			animationObject.callWhenFinished = "OnShowAnimationEnd";
            animationObject.reverseTween = false;
			animationObject.Reset();
			animationObject.enabled = true;
		}
		else
		{
			OnShowAnimationEnd();
		}	
	}

	public override void Hide()
	{	
		screenPlane.enabled = false;
		isReady = false;

		if (animationObject) {
			animationObject.eventReceiver = gameObject;
            animationObject.callWhenFinished = "OnHideAnimationEnd";
            animationObject.reverseTween = true;
			animationObject.Reset();
			animationObject.enabled = true;            
		}		
		else
		{
			OnHideAnimationEnd();
		}    
	
	}
	
	public override void FinishShow()
	{
		screenPlane.enabled = true;
		
		base.FinishShow();
	}
	
	public override void FinishHide()
	{
		GetComponent<UIPanel>().enabled = false;
		screenPlane.gameObject.active = false;
		
		base.FinishHide();

		// The object is destroyed after the base class clears isShowing and notifies the handler.
		Destroy(gameObject);
	}
}

/*
 * Shows the end-of-battle result. SetupPopUp fills the title, coin and gem counts, picked item
 * icons and win or lose backgrounds from a Definition, then keeps the panel hidden. Show runs the
 * alpha tween twice, first 0 to 1 and then 1 to 0, switching the panel and background sprites on
 * in between. The second tween's end hands control to the popup manager. The OK button goes to the
 * base ConfirmPressed, which reports Confirm and hides the popup, and FinishHide then destroys it.
 */
using UnityEngine;
using System;
using System.Xml.XPath;

public class ResultPopup : PopupController
{
	[SerializeField]
	UISprite screenPlane;

	[SerializeField]
	UILabel resultTitleLabel;
	[SerializeField]
	UILabel resultTitleLabelOutline;
	[SerializeField]
	Color victoryColor;
	[SerializeField]
	Color failColor;
	[SerializeField]
	Color drawColor;

	[SerializeField]
	UILabel okButtonLabel;

	[SerializeField]
	UILabel[] coinLabels;
	[SerializeField]
	GameObject okButton;
	[SerializeField]
	Transform itemPanel;
	[SerializeField]
	UISprite iconPrefab;

	[SerializeField]
	TweenAlpha animationObject;

	[SerializeField]
	tk2dSprite[] bgGroup;
	[SerializeField]
	tk2dSpriteCollectionData[] bgData;

	Definition def;
	Configuration config;
	/// <summary>
	/// Target icon width; the height is scaled by the same factor to keep each icon's aspect ratio.
	/// </summary>
	int iconScale = 82;

    public const string KEY_BATTLE_RESULT = "BattleResult";

	public const string KEY_RESULT_TITLE = "ResultTitle";
	public const string KEY_AWARD_COIN_NUM = "AwardCoinNum";
	public const string KEY_PICKED_COIN_NUM = "PickedCoinNum";
	public const string KEY_PICKED_ITEM_ICONS = "PickedItemIcons";

	//gem number
	public const string KEY_AWARD_GEM_NUM = "AwardGemNum";
	public const string KEY_PICKED_GEM_NUM = "PickedGemNum";
    public const string KEY_BATTLE_REULT = "BattleResult";

	public override PopupType GetPopupType() 
	{
		return PopupType.Result;
	}

	// Use this for initialization
	void Start ()
	{
		// The panel and backgrounds stay off until the first fade finishes in FadeInFinished.
		GetComponent<UIPanel>().enabled = false;
		
		for (int i = 0; i < bgGroup.Length; ++i) {
			bgGroup[i].gameObject.active = false;
		}
	}
    
    void OnEnable(){
        // The OK button is wired here through its event dispatcher, and its click goes to
        // HandleBackButtonClick.
        UIButtonEventDispatcher buttonMsg = okButton.GetComponent<UIButtonEventDispatcher>();
		if( buttonMsg != null) {
			buttonMsg.ClickHandler += HandleBackButtonClick;
		}
    }
    
	// read definition attributes into labels and icons
	public override void SetupPopUp(PopupHandler pHandler, Definition pDef)
	{		
		this.responseHandler = pHandler;
		
		if (pDef.AttributeMap[KEY_RESULT_TITLE] != null)
        {
            var resultTitle = pDef.GetAttributeValue(KEY_RESULT_TITLE);
            // Only "Victory", "Fail" and "Draw" change the label. Any other value keeps the
            // current text and color, and that text is still copied to the outline label.
            if (resultTitle == "Victory")
            {
                resultTitleLabel.text = Localization.instance.Get("txt_Victory");
                resultTitleLabel.color = victoryColor;
            }
            else if (resultTitle == "Fail")
            {
                resultTitleLabel.text = Localization.instance.Get("txt_Fail");
                resultTitleLabel.color = failColor;
            }
            else if (resultTitle == "Draw")
            {
				resultTitleLabel.text = Localization.instance.Get("txt_Draw");
                resultTitleLabel.color = drawColor;
            }

			resultTitleLabelOutline.text = resultTitleLabel.text;
		}
		
		// Each missing count shows "0", and the two coin values are summed into slot 2; for
		// example, award "120" and picked "35" give 155. A non-numeric value makes int.Parse
		// throw. Slots 3 to 5 repeat this for gems.
		int totalCoin = 0;
		if (pDef.AttributeMap[KEY_AWARD_COIN_NUM] != null)
		{			
			this.coinLabels[0].text = pDef.GetAttributeValue(KEY_AWARD_COIN_NUM);
			totalCoin += int.Parse(pDef.GetAttributeValue(KEY_AWARD_COIN_NUM));
		}
		else { this.coinLabels[0].text = "0"; }
		
		if (pDef.AttributeMap[KEY_PICKED_COIN_NUM] != null)
		{			
			this.coinLabels[1].text = pDef.GetAttributeValue(KEY_PICKED_COIN_NUM);
			totalCoin += int.Parse(pDef.GetAttributeValue(KEY_PICKED_COIN_NUM));
		}
		else { this.coinLabels[1].text = "0"; }
		
		coinLabels[2].text = totalCoin.ToString();
		
		int totalGem = 0;
		if (pDef.AttributeMap[KEY_AWARD_GEM_NUM] != null)
		{			
			this.coinLabels[3].text = pDef.GetAttributeValue(KEY_AWARD_GEM_NUM);
			totalGem += int.Parse(pDef.GetAttributeValue(KEY_AWARD_GEM_NUM));
		}
		else { this.coinLabels[3].text = "0"; }
		
		if (pDef.AttributeMap[KEY_PICKED_GEM_NUM] != null)
		{			
			this.coinLabels[4].text = pDef.GetAttributeValue(KEY_PICKED_GEM_NUM);
			totalGem += int.Parse(pDef.GetAttributeValue(KEY_PICKED_GEM_NUM));
		}
		else { this.coinLabels[4].text = "0"; }
		
		coinLabels[5].text = totalGem.ToString();
		
		// When neither award value is present, the labels at slots 0, 3 and 6 are hidden.
		if (pDef.AttributeMap[KEY_AWARD_COIN_NUM] == null && pDef.AttributeMap[KEY_AWARD_GEM_NUM] == null) {
			coinLabels[6].enabled = false;
			coinLabels[3].enabled = false;
			coinLabels[0].enabled = false;          
		}
		
		if (pDef.AttributeMap[KEY_BATTLE_RESULT] != null) {
			// The stored value must be a boxed int for this cast to succeed. Any result other than
			// a win hides the whole item panel.
			if ((int)pDef.AttributeMap[KEY_BATTLE_RESULT] == (int)PlayerWinLose.Win) { //victory(win)
				if (pDef.AttributeMap[KEY_PICKED_ITEM_ICONS] != null) {
					string[] icons = pDef.GetAttributeValue(KEY_PICKED_ITEM_ICONS).Split(',');
					int localX = -213;
					// At most five icons are placed, left to right from x = -213 in 95-unit steps:
					// -213, -118, -23, 72 and 167.
					for (int i=0; i < Mathf.Min(icons.Length, 5); ++i) {
						UISprite icon = (UISprite) GameObject.Instantiate(iconPrefab);
						icon.spriteName = icons[i];
						icon.MakePixelPerfect();
						Transform t = icon.transform;
						t.parent = itemPanel;
						//rescale
						t.localScale = new Vector3(iconScale, t.localScale.y * (iconScale / t.localScale.x), 1);
						t.localPosition = new Vector3(localX, 11.5f, -1);
						localX += 95;
					}
				}
			} else {
				itemPanel.gameObject.SetActiveRecursively(false);
			}

			// A draw uses the same backgrounds as a win. Any other result keeps the current
			// sprites, but they are still rebuilt below.
			if ((int)pDef.AttributeMap[KEY_BATTLE_RESULT] == (int)PlayerWinLose.Win || 
				(int)pDef.AttributeMap[KEY_BATTLE_RESULT] == (int)PlayerWinLose.Draw) {
				bgGroup[0].SwitchCollectionAndSprite(bgData[0], bgGroup[0].GetSpriteIdByName("BG 1"));
				bgGroup[1].SwitchCollectionAndSprite(bgGroup[1].Collection, bgGroup[1].GetSpriteIdByName("Win_chara_garfield 1"));
				bgGroup[2].SwitchCollectionAndSprite(bgGroup[2].Collection, bgGroup[2].GetSpriteIdByName("WinBoard"));
				
			} else if ((int)pDef.AttributeMap[KEY_BATTLE_RESULT] == (int)PlayerWinLose.Lose) { // fail(lose)
				bgGroup[0].SwitchCollectionAndSprite(bgData[1], bgGroup[0].GetSpriteIdByName("BG"));
				bgGroup[1].SwitchCollectionAndSprite(bgGroup[1].Collection, bgGroup[1].GetSpriteIdByName("Lose_chara_garfield"));
				bgGroup[2].SwitchCollectionAndSprite(bgGroup[2].Collection, bgGroup[2].GetSpriteIdByName("LoseBoard"));
			}

			// ForceBuild applies the collection and sprite switches to each sprite immediately.
			bgGroup[0].ForceBuild();
			bgGroup[1].ForceBuild();
			bgGroup[2].ForceBuild();
		}
						
		// Kept off so nothing shows before the fade; FadeInFinished turns it on.
		GetComponent<UIPanel>().enabled = false;//fixed flicker
		isReady = true;
	}

	public override void Show()
	{
		Debug.Log(Time.time + "Show");       
		screenPlane.enabled = true;
		screenPlane.gameObject.active = true;
		
		if (animationObject) {
			animationObject.eventReceiver = gameObject;
			// First phase: the tween rises from 0 to 1 and then calls FadeInFinished by name.
			animationObject.callWhenFinished = "FadeInFinished";
			animationObject.from = 0;
			animationObject.to = 1;
			animationObject.Reset();
			animationObject.enabled = true;
		}
		else
		{
			FadeInFinished();
			
		}
	}
	
	void FadeInFinished()
	{	
		GetComponent<UIPanel>().enabled = true;//fixed flicker
		for (int i = 0; i < bgGroup.Length; ++i) {
			bgGroup[i].gameObject.active = true;
		}
		// isShowing becomes true only here, so buttons stay inert through the first fade, and
		// isReady returns with FinishShow.
		isShowing = true; 
		isReady = false;
		
		if (animationObject) {
			animationObject.eventReceiver = gameObject;
			// Second phase: the same tween falls from 1 to 0 and then calls OnShowAnimationEnd.
			animationObject.callWhenFinished = "OnShowAnimationEnd";
			animationObject.from = 1;
			animationObject.to = 0;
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
		screenPlane.enabled = true;
		isReady = false;

		if (animationObject) {
			// With no event receiver this fade calls nothing back, and isReady, now false, blocks
			// further presses.
			animationObject.eventReceiver = null;
			animationObject.from = 0;
			animationObject.to = 1;
			animationObject.Reset();
			animationObject.enabled = true;
		}
	
	}
	
	public override void FinishShow()
	{
		Debug.Log(Time.time + "FinishShow");
		screenPlane.enabled = true;
		
		base.FinishShow();
	}
	
	public override void FinishHide()
	{
		Debug.Log(Time.time + "FinishHide");
		GetComponent<UIPanel>().enabled = false;
		screenPlane.gameObject.active = false;
		
		base.FinishHide();

		// Destroyed after the base class notifies FinishHide, so each instance is shown once.
		Destroy(gameObject);
	}
	
	void HandleBackButtonClick(GameObject sender)
    {
       ConfirmPressed();
    }
}

/*
 * Fills and animates a popup that either upgrades an owned object or unlocks a new one. SetupPopUp
 * takes the upgrade path when the profile reports a level, showing current and next-level stats.
 * Otherwise it takes the unlock path, showing price and any owned item quantity. It then picks the
 * currency, flags a price the player cannot afford and calls HideUselessInfo before marking the
 * popup ready. The flags noneAtt, noneHP and isItem are written during setup and read only by
 * HideUselessInfo, so that call has to come last. Show and Hide play the same bounce tween forward
 * or reversed, and FinishHide destroys the object, so an instance is shown only once.
 */
using System;
using UnityEngine;
using System.Globalization;

/// <summary>
/// Upgrade popup.
/// </summary>
public class UpgradePopup : PopupController {
	
	[SerializeField]
	TweenScaleWithBounce animationObject;
	[SerializeField]
	UISprite screenPlane;
	[SerializeField]
	private UIPanel levelPanel;
	[SerializeField]
	private UIPanel attackPanel;
	[SerializeField]
	private UIPanel healthPanel;
	[SerializeField]
	private UIPanel popcornPanel;
	[SerializeField]
	private UISprite arrowIcon;
	[SerializeField]
	private UISprite atkIcon;
	[SerializeField]
	private UISprite nextAtkIcon;
	[SerializeField]
	private UISprite upgradeIcon;
	[SerializeField]
	private UISprite buyUnitIcon;
	[SerializeField]
	private UISprite warningIcon;
	[SerializeField]
	private UILabel[] infoLabels;
	[SerializeField]
	private UILabel desc;
	
	private const string KEY_BUY_UNIT = "buyUnit";
	private const string KEY_UPGRADE_PRICE = "upgradePrice";
	private const string KEY_UNLOCK_LEVEL = "unlockLevel";
	private const string KEY_UNLOCK_PRICE = "unlockPrice";
	private const string KEY_UPGRADE_ATTRIBUTE = "upgradeAttribute";
	
	private Definition def;
	private Configuration config;
	private int currentLevel;
	/// <summary>
	/// Set by SetupAttackText and by the next-level life check; HideUselessInfo uses them to
	/// collapse empty rows.
	/// </summary>
	private bool noneAtt = false;
	private bool noneHP = false;
	private bool isItem = false;
	private int itemQty;
	
	public override PopupType GetPopupType() {
		return PopupType.Upgrade;
	}
	
	/// <summary>
	/// This overload only logs and sets nothing, so a working popup needs the overload that also
	/// takes a Configuration.
	/// </summary>
	public override void SetupPopUp(PopupHandler pHandler, Definition pDef) {
		Debug.Log("SetupPopUp");
	}
	
	public override void SetupPopUp(PopupHandler pHandler, Configuration pConfig, Definition pDef) {
		Debug.Log(this.name + " SetupPopUp");
		Localization lo = Localization.instance;
		responseHandler = pHandler;
		def = pDef;
		config = pConfig;
		
		// The buy unit defaults to "0" when the definition lacks it; the upgrade branch replaces
		// it with the current level's value.
		string buyUnitContent = def.AttributeMap[KEY_BUY_UNIT] == null ? "0" :def.AttributeMap[KEY_BUY_UNIT].ToString();
		// A level number of -1 selects the unlock layout in the else branch below.
		currentLevel = int.Parse(Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum);
		
		if(def.AttributeMap["icon"] != null) {
			upgradeIcon.spriteName = def.GetAttributeValue("icon");
		}
		
		if(def.AttributeMap["name"] != null) {
			infoLabels[(int)InfoLabel.Name].text = lo.Get(def.GetAttributeValue("name"));
		}
		
		if(currentLevel != -1) {
			ObjectLevelDefinition curLevelDef = config.GetSpecificLevel(def.Key, currentLevel);
			// Next-level stats come from currentLevel+1; at level 3 the labels read the
			// "txt_Level" text followed by 3 and 4.
			ObjectLevelDefinition nextLevelDef = config.GetSpecificLevel(def.Key, currentLevel + 1);

			// Price
			buyUnitContent = curLevelDef.GetAttributeValue(KEY_BUY_UNIT);
			infoLabels[(int)InfoLabel.Price].text = curLevelDef.GetAttributeValue(KEY_UPGRADE_PRICE);
			
			// Cur Level Info
			infoLabels[(int)InfoLabel.Level].text = lo.Get("txt_Level") + currentLevel;
			infoLabels[(int)InfoLabel.NextLevel].text = lo.Get("txt_Level") + (currentLevel+1);
				
			// A named upgrade attribute found on the level is shown raw; otherwise SetupAttackText
			// derives a damage or heal value.
			if(def.AttributeMap[KEY_UPGRADE_ATTRIBUTE] != null &&
			   curLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]) != null) {
				infoLabels[(int)InfoLabel.CurAttribute].text = curLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]);
			}
			else {
				SetupAttackText(InfoLabel.CurAttribute, def, currentLevel);
			}
	
			if(curLevelDef.HasAttribute("maxLife") && curLevelDef.GetAttributeValue("maxLife") != null) {
				infoLabels[(int)InfoLabel.CurLife].text = curLevelDef.GetAttributeValue("maxLife");
			}
			else {
				// Only the next-level check below also sets noneHP, so a missing current-level
				// maxLife hides the panel without setting that flag.
				healthPanel.enabled = false;
			}
			
			// Next Level Info
			if(def.AttributeMap[KEY_UPGRADE_ATTRIBUTE] != null && nextLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]) != null) {
				infoLabels[(int)InfoLabel.NextAttribute].text = nextLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]);
			}
			else {
				SetupAttackText(InfoLabel.NextAttribute, def, currentLevel + 1);
			}

			if(nextLevelDef.HasAttribute("maxLife") && nextLevelDef.GetAttributeValue("maxLife") != null) {
				infoLabels[(int)InfoLabel.NextLife].text = nextLevelDef.GetAttributeValue("maxLife");
			}
			else {
				healthPanel.enabled = false;
				noneHP = true;
			}	
		}
		else { // unlock popup
			// The unlock price falls back from unlockPrice to upgradePrice, then to "0".
			if(def.AttributeMap[KEY_UNLOCK_PRICE] != null) {
				infoLabels[(int)InfoLabel.Price].text = def.AttributeMap[KEY_UNLOCK_PRICE].ToString();	
			}
			else if(def.AttributeMap[KEY_UPGRADE_PRICE] != null) {
				infoLabels[(int)InfoLabel.Price].text = def.AttributeMap[KEY_UPGRADE_PRICE].ToString();			
			}
			else {
				infoLabels[(int)InfoLabel.Price].text = "0";			
			}
			levelPanel.enabled = false;
			attackPanel.enabled = false;
			healthPanel.enabled = false;
			// popcorn				
			int qty = -1;
			// Quantity is looked up in the in-game inventory first, then in the before-game
			// inventory; a hit marks the popup as an item, which later hides the level panel.
			if(Manager.UserProfileManager.GetSelectedProfile().InGameItemQty.TryGetValue(def.Key, out itemQty)) {
				qty = itemQty;
			}
			else if(Manager.UserProfileManager.GetSelectedProfile().BeforeGameItemQty.TryGetValue(def.Key, out itemQty)) {
				qty = itemQty;
			}
			if(qty != -1) {
				infoLabels[(int)InfoLabel.Qty].text = lo.Get("txt_Quantity") + " " + itemQty;
				arrowIcon.enabled = false;
				infoLabels[(int)InfoLabel.Qty].enabled = true;
				isItem = true;
			}
		}
		// The description replaces the stat rows only when both the attack and health panels are
		// off and the object is not an item.
		if(!attackPanel.enabled && !healthPanel.enabled && !isItem) {
			if(def.AttributeMap["Description"] != null) {
				desc.enabled = true;
				desc.text = Localization.instance.Get(def.GetAttributeValue("Description"));
				arrowIcon.enabled = false;
			}
		}
		else {
			desc.enabled = false;
		}
		
		// buyUnitContent must be a BuyUnit name or number; Enum.Parse throws on anything else.
		BuyUnit bu = (BuyUnit)Enum.Parse(typeof(BuyUnit), buyUnitContent);
		buyUnitIcon.spriteName = (bu == BuyUnit.Coins) ? "cookie_big" : "icon_gems";
		int currency = (bu == BuyUnit.Coins) ? Manager.UserProfileManager.GetSelectedProfile().Coins : Manager.UserProfileManager.GetSelectedProfile().Gems;
		// The price is parsed back from the label text. For example, a price of "150" with 120
		// coins turns the label red and shows the warning icon.
		if(currency < float.Parse(infoLabels[(int)InfoLabel.Price].text)) {
			warningIcon.enabled = true;
			infoLabels[(int)InfoLabel.Price].color = Color.red;
		}
		else {
			warningIcon.enabled = false;	
		}
		HideUselessInfo();
		isReady = true;
	}
	
	private void SetupAttackText(InfoLabel labelIndex, Definition def, int level){
		// LevelArray is indexed by level-1, clamped at 0, so levels 0 and 1 both read entry 0 and
		// level 4 reads entry 3.
		ObjectLevelDefinition levelDef = (ObjectLevelDefinition)def.LevelArray[Mathf.Max((level-1), 0)];
		// For special attacks, damage is summed over each damage key the level has, times the
		// matching hit count; damages 10 and 5 with hit counts 3 and 2 give 40.
		if(config is SpecialAttackConfiguration) {
			float totalDmg = 0f;
			for(int i = 0; i < Manager.SpConfig.KEY_ATTACK_DAMAGE.Length; i++) {
				if(levelDef.HasAttribute(Manager.SpConfig.KEY_ATTACK_DAMAGE[i])) {
					totalDmg += float.Parse(levelDef.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]), CultureInfo.InvariantCulture) * float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i]), CultureInfo.InvariantCulture);
				}
			}
			infoLabels[(int)labelIndex].text = totalDmg.ToString();	
		}
		else if(def.AttributeMap["attackDamage"] != null) {
			infoLabels[(int)labelIndex].text = levelDef.GetAttributeValue("attackDamage");	
		}
		else if(def.AttributeMap["rangeAtkDamage"] != null) {
			infoLabels[(int)labelIndex].text = levelDef.GetAttributeValue("rangeAtkDamage");		
		}
		else if(def.AttributeMap["rangeHeal"] != null) {
			atkIcon.spriteName = "icon_heal";
			atkIcon.MakePixelPerfect();
			nextAtkIcon.spriteName = "icon_heal";
			nextAtkIcon.MakePixelPerfect();
			infoLabels[(int)labelIndex].text = levelDef.GetAttributeValue("rangeHeal");
		}	
		else if(def.AttributeMap["damage"] != null) {
			infoLabels[(int)labelIndex].text = levelDef.GetAttributeValue("damage");
		}
		else {
			attackPanel.enabled = false;
			noneAtt = true;
		}
	}
	
	public override void Show() {
		GetComponent<UIPanel>().enabled = true;
		screenPlane.enabled = true;		
		screenPlane.gameObject.active = true;
		isShowing = true;
		isReady = false;
		// With skipAnimation set, the end handler runs at once instead of as the tween's finish
		// callback.
		if(!skipAnimation) {
			animationObject.eventReceiver = this.gameObject;
			animationObject.callWhenFinished = "OnShowAnimationEnd";	
			animationObject.reverseTween = false;
			animationObject.Reset();
			animationObject.enabled = true;
		}
		else {
			OnShowAnimationEnd();
		}
	}
	
	public override void Hide() {
		screenPlane.enabled = false;
		isReady = false;
		if(!skipAnimation) {
			animationObject.eventReceiver = this.gameObject;
			animationObject.callWhenFinished = "OnHideAnimationEnd";
			// Hiding replays the same bounce tween in reverse rather than using a separate tween.
			animationObject.reverseTween = true;
			animationObject.Reset();
			animationObject.enabled = true;
		}
		else {
			OnHideAnimationEnd();
		}
	}
	
	#region IPopupController implementation
	public override void FinishShow ()
	{
		screenPlane.enabled = true;
		
		base.FinishShow ();
	}

	public override void FinishHide ()
	{
		GetComponent<UIPanel>().enabled = false;
		screenPlane.gameObject.active = false;
		
		base.FinishHide ();
		// The object is destroyed after base.FinishHide has run, so the base class handles the
		// hide first; the popup cannot be reused afterwards.
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
	#endregion

	private void HideUselessInfo(){
		if(noneAtt && !noneHP) {
			attackPanel.enabled = false;
			// When only one of the attack and health rows remains, it shifts 15 units toward the
			// middle to close the gap.
			healthPanel.transform.localPosition += Vector3.up * 15;
		}
		else if(!noneAtt && noneHP) {
			healthPanel.enabled = false;
			attackPanel.transform.localPosition -= Vector3.up * 15;
		}
		else if(noneAtt && noneHP) {
				healthPanel.enabled = false;
				attackPanel.enabled = false;
		}
		if(isItem) {
			levelPanel.enabled = false;
		}
	}	
	
	//Caution: the order have to same with infoLabels array
	private enum InfoLabel {
		Name = 0,
		Price,
		Level,
		CurAttribute,
		CurLife,
		NextLevel,
		NextAttribute,
		NextLife,
		/// <summary>
		/// Qty has the value 8, so infoLabels needs at least nine entries.
		/// </summary>
		Qty
	}
}

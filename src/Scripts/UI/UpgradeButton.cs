/*
 * Drives one purchase or upgrade row. SetupButton stores the configuration, definition and
 * starting level, and RefreshButton then works out the price, currency icon, lock state, max-level
 * state and whether the player can pay, using the definition, its level entry and the selected
 * profile. A press runs RefreshButton again and then does one of three things: nothing if the row
 * is locked or maxed, a warning popup if the player cannot pay, or the upgrade popup, whose
 * confirm callback performs the upgrade through the upgrade manager. The flags notEnoughCash,
 * isLocked and isMaxLevel are rebuilt on every refresh and read by OnPress, ConfirmUpgrade and
 * subclasses. SetupButton must run before any refresh, because RefreshButton reads config and def.
 */
using UnityEngine;
using System.Collections;

public class UpgradeButton : MonoBehaviour
{
    /// <summary>
    /// Attribute keys read from the definition's AttributeMap and from level entries. buyUnit must
    /// name a BuyUnit member. upgradePrice holds an integer or the literal "Max". unlockPrice and
    /// unlockLevel are parsed as integers.
    /// </summary>
    private const string KEY_BUY_UNIT = "buyUnit";
    private const string KEY_UPGRADE_PRICE = "upgradePrice";
    private const string KEY_UNLOCK_LEVEL = "unlockLevel";
    private const string KEY_UNLOCK_PRICE = "unlockPrice";
    /// <summary>
    /// Called with the current buy unit when the player confirms the not-enough-cash warning. The
    /// tab controllers assign it right after SetupButton.
    /// </summary>
    public PurchaseHandler OnNotEnoughCash;
    private PurchaseType purType;
    /// <summary>
    /// Parsed again on every refresh, from the level entry or else the base definition. It is also
    /// the argument passed to OnNotEnoughCash.
    /// </summary>
    private BuyUnit buyUnit;
    /// <summary>
    /// Rebuilt by RefreshButton. notEnoughCash is read by OnPress and ConfirmUpgrade, isMaxLevel by
    /// OnPress, and isLocked by OnPress and by subclasses, which hide their stat widgets when it is
    /// set.
    /// </summary>
    protected bool notEnoughCash = false;
    protected bool isLocked = false;
    protected bool isMaxLevel = false;
    /// <summary>
    /// Kept from OnPress so that ConfirmUpgrade can set SkipAnimation on it before opening the
    /// shop.
    /// </summary>
    private UpgradePopup upgradePopup;
    private UpgradeManager upgradeMgr;
    protected Configuration config;
    protected Definition def;
    /// <summary>
    /// Level shown on the button. It is forced to 0 for items and replaced by the profile's stored
    /// level after an auto-unlock or a successful upgrade. A value of -1 sends RefreshButton to the
    /// Buy state, and subclasses to the base-definition stats.
    /// </summary>
    protected int currentLevel;
    protected UITabHost tabHost;
    protected UIPanel buttonHolder;
    [SerializeField]
    protected UILabel buttonLabel;
    [SerializeField]
    protected UILabel levelLabel;
    [SerializeField]
    protected UISprite buyUnitSprite;
    [SerializeField]
    protected UILabel buyAmountLabel;
    [SerializeField]
    protected UISprite lockedIcon;
    [SerializeField]
    protected UILabel unlockMsg;
    [SerializeField]
    protected UISprite upgradeIcon;
    [SerializeField]
    protected UILabel upgradeTitle;
    [SerializeField]
    protected UIImageButton upgradeButton;
    [SerializeField]
    protected UILabel newLabel;
    public void Awake()
    {
        // Cached for ClickUpgrade only; the other methods go through Manager.UpgradeManager
        // directly.
        this.upgradeMgr = Manager.UpgradeManager;
    }

    public virtual void SetupButton(UIPanel buttonHolder, PurchaseType type, Configuration config, Definition def, int currentLevel)
    {
        // The enclosing tab host is used to refresh the whole tab after an upgrade or a shop
        // purchase. OnShopPopupClose checks it for null, and ClickUpgrade uses it as is.
        this.tabHost = NGUITools.FindInParents<UITabHost>(this.gameObject);
        this.buttonHolder = buttonHolder;
        this.purType = type;
        this.config = config;
        this.def = def;
        // Items carry a quantity rather than a level, so their level becomes 0 whatever the caller
        // passes; UpgradeItem passes the owned quantity here.
        if (purType == PurchaseType.Item)
        {
            this.currentLevel = 0;
        }
        else
        {
            this.currentLevel = currentLevel;
        }
        // Names the row's parent after purchase type and key, for example Unit plus key A gives
        // "Unit_A".
        this.transform.parent.name = type + "_" + def.Key;

        // When the upgrade manager reports an automatic unlock, the level is read again from the
        // profile, so the button shows the unlocked level instead of the one passed in.
        if (Manager.UpgradeManager.AutoUnlock(purType, config, def))
        {
            this.currentLevel = int.Parse(Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum);
        }

        RefreshButton();
    }

    public virtual void RefreshButton()
    {
        // Every flag and the red price colour are reset first, because each one is derived again
        // below; a stale true would block presses in OnPress.
        this.notEnoughCash = false;
        this.isLocked = false;
        this.isMaxLevel = false;
        this.buyAmountLabel.color = Color.white;
        Localization localization = Localization.instance;
        buttonLabel.text = localization.Get("txt_LevelUp");
        // Fallbacks come from the base definition: buy unit "0" when missing, which Enum.Parse
        // reads as the BuyUnit whose value is 0, and an unlock price of 0 when missing.
        string buyUnitName = def.AttributeMap[KEY_BUY_UNIT] == null ? "0" : def.AttributeMap[KEY_BUY_UNIT].ToString();
        int money = def.AttributeMap[KEY_UNLOCK_PRICE] == null ? 0 : int.Parse(def.AttributeMap[KEY_UNLOCK_PRICE].ToString());
        ObjectLevelDefinition levelDef = config.GetSpecificLevel(def.Key, currentLevel);
        // Owned non-item entries that have level data show their level, and take currency and
        // price from that level entry. A "Max" price leaves money at the unlock price; the
        // max-level check below replaces that text.
        if (levelDef != null && currentLevel != -1 && (purType != PurchaseType.Item))
        {
            this.levelLabel.text = localization.Get("txt_Level") + " " + currentLevel;
            buyUnitName = levelDef.GetAttributeValue(KEY_BUY_UNIT);
            if (!levelDef.GetAttributeValue(KEY_UPGRADE_PRICE).Equals("Max"))
            {
                money = int.Parse(levelDef.GetAttributeValue(KEY_UPGRADE_PRICE));
            }
        }
        else
        {
            // Items, entries at level -1 and levels without data show Buy and the unlock price
            // instead of a level.
            this.levelLabel.text = " ";
            buttonLabel.text = localization.Get("txt_Buy");
        }
        // Enum.Parse throws if the string names no BuyUnit member and is not numeric.
        this.buyUnit = (BuyUnit)System.Enum.Parse(typeof(BuyUnit), buyUnitName);
        buyUnitSprite.enabled = true;
        // Coins get the cookie_big sprite and every other unit gets icon_gems. ShowWarningPopup
        // later picks its wording from this sprite name.
        buyUnitSprite.spriteName = (buyUnit == BuyUnit.Coins) ? "cookie_big" : "icon_gems";
        this.buyAmountLabel.text = money.ToString();
        
        // The player's progress becomes one level number: the last dungeon, its last stage, and
        // then the configured level of that stage.
        UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		int dungeonIndex = profile.GetLastDungeon();
		int lastStageNum = profile.GetLastStage(dungeonIndex);
		int level = Manager.DungeonConfig.GetStageLevel(dungeonIndex, lastStageNum);
        // Locked when this entry's next unlock level is above the reached level. For example, with
        // level 5 reached and unlock level 7, the row shows txt_LockMsg with the dungeon-stage
        // pair that level 7 maps to, formatted as "d-s".
        if (Manager.UpgradeManager.NextUnlockLevel(purType, def) > level)
        {
            this.isLocked = true;
            buyAmountLabel.text = localization.Get("txt_Lock");
            unlockMsg.enabled = true;
            int[] unlockStage = Manager.DungeonConfig.GetDungeonStageFromLevel(Manager.UpgradeManager.NextUnlockLevel(purType, def));
            unlockMsg.text = string.Format(localization.Get("txt_LockMsg"), unlockStage[0] + "-" + unlockStage[1]);
            this.levelLabel.enabled = false;
            this.buttonLabel.enabled = false;
            this.buyUnitSprite.enabled = false;
        }
        else
        {
            unlockMsg.enabled = false;
            this.levelLabel.enabled = true;
            this.buttonLabel.enabled = true;
            // The New label shows only when the reached level equals this entry's unlock level,
            // and never at level 1.
            if (level != 1 && def.AttributeMap[KEY_UNLOCK_LEVEL] != null && int.Parse(def.GetAttributeValue(KEY_UNLOCK_LEVEL)) == level)
            {
                newLabel.enabled = true;
            }
            else
            {
                newLabel.enabled = false;
            }
        }

        this.lockedIcon.enabled = isLocked;
        
        // Maxed when the current level exceeds the length of the level list, or when a real level
        // entry's price is "Max". This runs after the lock check, so its text replaces the lock
        // text, while isLocked stays set.
        if (def.LevelArray.Count < this.currentLevel || (levelDef != null && levelDef.LevelNum != "-1" && levelDef.GetAttributeValue(KEY_UPGRADE_PRICE).Equals("Max")))
        {
            isMaxLevel = true;
            this.buyAmountLabel.text = localization.Get("txt_Max");
            this.buttonLabel.text = localization.Get("txt_MaxLevel");
            this.buyUnitSprite.enabled = false;
        }

        upgradeIcon.spriteName = (string)def.AttributeMap["icon"];
        upgradeTitle.text = localization.Get(def.GetAttributeValue("name"));
        
        // Compares the wallet that matches the parsed unit: Coins for BuyUnit.Coins, Gems for
        // anything else. A price of 50 against 30 coins sets notEnoughCash; the red colour is
        // skipped when locked or maxed, because those states replace the price text.
        int currentMoney = (buyUnit == BuyUnit.Coins) ? profile.Coins : profile.Gems;
        if (currentMoney < money)
        {
            notEnoughCash = true;
            if (!isMaxLevel && !isLocked)
            {
                buyAmountLabel.color = Color.red;
            }
        }
    }
	
	/// <summary>
	/// NGUI sends true on press and false on release, and only the press is handled. Refreshing
	/// first means the decision uses the current wallet and progress, not the values from the last
	/// refresh.
	/// </summary>
	private void OnPress(bool isPressed)
	{
        if (!isPressed)
            return;
		
		RefreshButton();
        if (isLocked || isMaxLevel)
        {
            return;
        }
		else if (notEnoughCash && !isMaxLevel)
        {
            Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Warning);

			// A warning sound plays, then the warning popup appears; the shop opens only if the
			// player confirms it, through OnWarningPopupClose.
			ShowWarningPopup();
            return;
        }
        else
        {
            Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);
            // The popup calls ConfirmUpgrade with its response.
            upgradePopup = (UpgradePopup)Manager.PopupManager.ShowPopup(PopupType.Upgrade, ConfirmUpgrade, config, def);
        }
	}
	
	/// <summary>
	/// Shows a message popup describing this entry. A Hashtable carries the image, description,
	/// title, layout values and OK label, and it is wrapped in a Definition keyed by the numeric
	/// Massage popup type. German uses a smaller message scale than other languages.
	/// </summary>
	public virtual void OnClickIcon()
	{
        Localization localization = Localization.instance;
		Hashtable ht = new Hashtable();
		ht.Add("Image", this.def.AttributeMap["icon"]);
		ht.Add("ImagePosition", "0,16");
		ht.Add("Message", localization.Get((string)this.def.AttributeMap["Description"]));
		ht.Add("MessagePosition", "0,-134");
		ht.Add("MessageLineWidth", "460");
        if (Localization.instance.currentLanguage == Localization.instance.languages[(int)GameLanguage.German].name)
        {
            ht.Add("MessageScale", "18,18");	
        }
        else
        {
            ht.Add("MessageScale", "20,20");	
        }
		ht.Add("Title", localization.Get((string)this.def.AttributeMap["name"]));
		ht.Add("TitlePosition", "5,75");
        ht.Add("OKButtonLabel", localization.Get("txt_OK"));
        Definition d = new Definition(((int)PopupType.Massage).ToString());
		d.AttributeMap = ht;
        Manager.PopupManager.ShowPopup(null, d);

        Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);
	}

    /// <summary>
    /// Acts only when the upgrade manager reports success. It then records the first hero upgrade
    /// action for Hero rows, reads the new level from the profile, refreshes the current tab, plays
    /// a sound and logs an event with the game mode, purchase type, key and new level.
    /// </summary>
    public virtual void ClickUpgrade()
    {
        if (upgradeMgr.Upgrade(purType, config, def.Key))
        {
            if (purType == PurchaseType.Hero)
            {
                Manager.M2Wrapper.CompleteAction ("1stUpgradeHero");
            }
            currentLevel = int.Parse(Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum);
            this.tabHost.CurrentTab.RefreshTab();
            Manager.Audio.SoundControl.PlaySFX(0);
            Muneris.LogEventParams("[" + Manager.UserProfileManager.GetSelectedProfile().GameMode + "] Upgrade " + System.Enum.GetName(typeof(PurchaseType), purType), "ID", def.Key, "ToLevel", currentLevel, def.Key, currentLevel);
		}
	}

    /// <summary>
    /// Confirm either upgrades, or, when the last refresh found too little money, opens the shop
    /// with the upgrade popup's animation skipped. Cancel and Close do nothing.
    /// </summary>
    private void ConfirmUpgrade(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Confirm:
                if (this.notEnoughCash)
                {
                    upgradePopup.SkipAnimation = true;
                    Manager.PopupManager.ShowPopup(PopupType.Shop, OnShopPopupClose);
                }
                else
                {
                    ClickUpgrade();
                }
                break;
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Close:
                break;
        }
    }

    public void OnShopPopupClose(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Confirm:
                // Only a confirmed shop visit refreshes the tab, so that new balances and states
                // show.
                if(this.tabHost != null)
                    this.tabHost.RefreshCurrentTab();
                break;
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Close:
                break;
        }
    }

    private void ShowWarningPopup()
    {
        Localization localization = Localization.instance;
        Hashtable ht = new Hashtable();
        // Coin or gem wording is picked from the sprite set in RefreshButton, not from buyUnit
        // directly.
        if (buyUnitSprite.spriteName == "cookie_big")
        {
            ht.Add("Title", localization.Get("txt_NotEnoughCoinTitle"));
            ht.Add("Message", localization.Get("txt_NotEnoughCoinMsg"));
        }
        else
        {
            ht.Add("Title", localization.Get("txt_NotEnoughGemsTitle"));
            ht.Add("Message", localization.Get("txt_NotEnoughGemsMsg"));
        }
        ht.Add("PopupIcon", "caution_title");
        ht.Add("OKButtonLabel", localization.Get("txt_OK"));
        Definition d = new Definition(((int)PopupType.Massage).ToString());
        d.AttributeMap = ht;
        Manager.PopupManager.ShowPopup(OnWarningPopupClose, d);
    }

    public void OnWarningPopupClose(PopupResponse response)
    {
        // Confirming the warning passes the buy unit to the tab controller, which opens the shop
        // for gems and the transfer popup for other units.
        if (response == PopupResponse.Confirm && OnNotEnoughCash != null)
        {
            OnNotEnoughCash(buyUnit);
        }
    }

    /// <summary>
    /// uType is the currency that the player lacked.
    /// </summary>
    public delegate void PurchaseHandler(BuyUnit uType);
}

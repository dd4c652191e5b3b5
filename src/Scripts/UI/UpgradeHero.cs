/*
 * Builds the hero tab in Start. First comes a row for the selected hero at the profile's hero
 * level, then one hero-style row for each auto-hero level entry, then one special-skill row for
 * each SP level entry from the special-skill configuration. Each row is created from its prefab
 * under the table, set up with its purchase type and parsed level, and connected to
 * OnNotEnoughCash. ShowPanel activates and refreshes the rows, or deactivates them.
 * OnNotEnoughCash opens the shop for gems or the transfer popup otherwise, and confirming or
 * closing either popup refreshes the current tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeHero : UITabController
{
    /// <summary>
    /// Row prefabs: hero and auto-hero rows use the first, special-skill rows the second.
    /// </summary>
    public GameObject upgardeHeroItem;
    public GameObject upgradeSPItem;
    [SerializeField]
    private UITable addTarget;
    [SerializeField]
    private UITabHost tabHost;
    /// <summary>
    /// Rows in creation order, which ShowPanel walks; the main hero row comes first.
    /// </summary>
    private List<UpgradeButton> upgradeButtonList;

    public void Start()
    {
        UIPanel buttonHolder = NGUITools.FindInParents<UIPanel>(this.gameObject);
        UserProfileManager upMgr = Manager.UserProfileManager;
        upgradeButtonList = new List<UpgradeButton>();

        GameObject go = (GameObject)Object.Instantiate(upgardeHeroItem);
        go.transform.parent = addTarget.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        Definition def;
        UpgradeButton btn = go.GetComponentInChildren<UpgradeHeroButton>();
        def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(upMgr.GetSelectedHero());
        // The selected hero's row takes the profile's HeroLevel directly, not a level-dictionary
        // entry.
        btn.SetupButton(buttonHolder, PurchaseType.Hero, Manager.ArmyUnitConfig, def, upMgr.GetSelectedProfile().HeroLevel);
        btn.OnNotEnoughCash = OnNotEnoughCash;
        upgradeButtonList.Add(btn);

        // Auto heroes also come from the army unit configuration; unlike the creature tab, no
        // unit-key filter is applied.
        Dictionary<string, ObjectLevelDefinition> allAutoHeroLevel = new Dictionary<string, ObjectLevelDefinition>(upMgr.GetSelectedProfile().AllAutoHeroLevel);
        foreach (KeyValuePair<string, ObjectLevelDefinition> level in allAutoHeroLevel)
        {
            Definition autoHeroDef;
            Configuration autoCf = Manager.ArmyUnitConfig;
            autoHeroDef = autoCf.GetDefinitionByInternalKey(level.Key);
            go = (GameObject)Object.Instantiate(upgardeHeroItem);
            go.transform.parent = addTarget.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            btn = go.GetComponentInChildren<UpgradeHeroButton>();
            // int.Parse on the stored LevelNum throws if the value is not numeric.
            btn.SetupButton(buttonHolder, PurchaseType.AutoHero, autoCf, autoHeroDef, int.Parse(level.Value.LevelNum));
            btn.OnNotEnoughCash = OnNotEnoughCash;
            upgradeButtonList.Add(btn);
        }
        Dictionary<string, ObjectLevelDefinition> sPLevel = new Dictionary<string, ObjectLevelDefinition>(upMgr.GetSelectedProfile().SPLevel);
        foreach (KeyValuePair<string, ObjectLevelDefinition> level in sPLevel)
        {
            Configuration sPCf = Manager.SpConfig;
            def = sPCf.GetDefinitionByInternalKey(level.Key);
            go = (GameObject)Object.Instantiate(upgradeSPItem);
            go.transform.parent = addTarget.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            btn = go.GetComponentInChildren<UpgradeSPButton>();
            // Special-skill rows are set up as SpecialSkill purchases against SpConfig.
            btn.SetupButton(buttonHolder, PurchaseType.SpecialSkill, sPCf, def, int.Parse(level.Value.LevelNum));
            btn.OnNotEnoughCash = OnNotEnoughCash;
            upgradeButtonList.Add(btn);
        }
        addTarget.Reposition();
		GetComponent<UIButton> ().UpdateColor (false, true);
        // Start ends with the rows hidden; they are refreshed the first time ShowPanel(true) runs.
        ShowPanel(false);
    }

    public override void ShowPanel(bool show)
    {
        base.ShowPanel(show);
        if (show)
        {
            for (int i = 0; i < upgradeButtonList.Count; i++)
            {
                upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(true);
                // Refreshing on show picks up coin, gem and progress changes made while the tab
                // was hidden.
                upgradeButtonList[i].RefreshButton();
            }
        }
        else
        {
            for (int i = 0; i < upgradeButtonList.Count; i++)
            {
                upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(false);
            }
        }
        addTarget.Reposition();
    }

    public void OnNotEnoughCash(BuyUnit uType)
    {
        if (uType == BuyUnit.Gems)
        {
            Manager.PopupManager.ShowPopup(PopupType.Shop, OnShopPopupClose);
        }
        else
        {
            Manager.PopupManager.ShowPopup(PopupType.Transfer, OnShopPopupClose);
        }
    }

    public void OnShopPopupClose(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Confirm:
                if(this.tabHost != null)
                    this.tabHost.RefreshCurrentTab();
                break;
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Close:
                // Close refreshes the tab as well as Confirm; Cancel leaves it unchanged.
                if (this.tabHost != null)
                    this.tabHost.RefreshCurrentTab();
                break;
        }
    }
}

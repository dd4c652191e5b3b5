/*
 * Builds the creature upgrade tab. On Awake it creates one row from the item prefab for each
 * army-level entry in the selected profile whose key is a unit key, sets the row up as a Unit
 * purchase and connects its not-enough-cash callback. Showing the panel activates and refreshes
 * every row, and hiding it deactivates them. A short-of-cash report opens the shop for gems or the
 * transfer popup otherwise, and confirming or closing either popup refreshes the current tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeCreature : UITabController
{
    public GameObject upgradeCreatureItem;
    [SerializeField]
    private UITable addTarget;
    [SerializeField]
    private UITabHost tabHost;
    /// <summary>
    /// Rows in creation order, which ShowPanel walks.
    /// </summary>
    private List<UpgradeButton> upgradeButtonList;
    
    public void Awake()
    {
        UIPanel buttonHolder = NGUITools.FindInParents<UIPanel>(this.gameObject);
        UserProfileManager upMgr = Manager.UserProfileManager;
        upgradeButtonList = new List<UpgradeButton>();

        GameObject go;
        Definition def;
        UpgradeButton btn;
        //Creatures
        Dictionary<string, ObjectLevelDefinition> allArmyLevel = new Dictionary<string, ObjectLevelDefinition>(upMgr.GetSelectedProfile().AllArmyLevel);
        foreach (KeyValuePair<string, ObjectLevelDefinition> level in allArmyLevel)
        {
            Configuration cf = Manager.ArmyUnitConfig;
            if (!Manager.ArmyUnitConfig.IsUnitKey(level.Key))
            {
                continue;
            }
            
            def = cf.GetDefinitionByInternalKey(level.Key);
            go = (GameObject)Object.Instantiate(upgradeCreatureItem);
            go.transform.parent = addTarget.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            btn = go.GetComponentInChildren<UpgradeCreatureButton>();
            // The stored LevelNum string becomes the starting level; int.Parse throws on a
            // non-numeric value.
            btn.SetupButton(buttonHolder, PurchaseType.Unit, cf, def, int.Parse(level.Value.LevelNum));
            btn.OnNotEnoughCash = OnNotEnoughCash;
            upgradeButtonList.Add(btn);
        }
        addTarget.Reposition();
        // Rows are created hidden and first refreshed when ShowPanel(true) runs.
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
        // The table is laid out again after every show or hide.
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
                if (this.tabHost != null)
                    this.tabHost.RefreshCurrentTab();
                break;
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Close:
                // Unlike the button's own shop handler, Close also refreshes the tab here.
                if (this.tabHost != null)
                    this.tabHost.RefreshCurrentTab();
                break;
        }
    }
}

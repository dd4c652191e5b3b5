/*
 * Builds the item tab in Start from the selected profile's in-game item quantities. The candidate
 * list is the shared in-game items plus the PVE or PVP list, depending on game mode. In PVP,
 * before-game items whose PVP attribute is "1" are added too, along with their quantities from
 * BeforeGameItemQty. A row is created only for candidates that have a quantity entry, and it is
 * set up as an Item purchase. Showing, hiding and the cash callbacks work as on the other upgrade
 * tabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeItem : UITabController
{
    public GameObject upgradeItem;
    [SerializeField]
    private UITable addTarget;
    [SerializeField]
    private UITabHost tabHost;
    private List<UpgradeButton> upgradeButtonList;

    public void Start()
    {
        UIPanel buttonHolder = NGUITools.FindInParents<UIPanel>(this.gameObject);
        UserProfileManager upMgr = Manager.UserProfileManager;
        UserProfile profile = upMgr.GetSelectedProfile();
        upgradeButtonList = new List<UpgradeButton>();
        GameObject go;
        Definition def;
        UpgradeButton btn;
        // A copy, so that PVP before-game items can be added without changing the profile's own
        // dictionary.
        Dictionary<string, int> allIngameItem = new Dictionary<string, int>(profile.InGameItemQty);
        List<Definition> allGameModeItemList;
        if (profile.GameMode == GamePlayMode.PVE)
        {
            allGameModeItemList = Extensions.ArrayToList<Definition>(Manager.ItemConfig.GetSharedInGameItemList());
            allGameModeItemList.AddRange(Extensions.ArrayToList<Definition>(Manager.ItemConfig.GetPVEInGameItemList()));
        }
        else
        {
            allGameModeItemList = Extensions.ArrayToList<Definition>(Manager.ItemConfig.GetSharedInGameItemList());
            allGameModeItemList.AddRange(Extensions.ArrayToList<Definition>(Manager.ItemConfig.GetPVPInGameItemList()));
            for (int i = 0; i < Manager.ItemConfig.BeforeItemList.Count; i++)
            {
                def = (Definition)Manager.ItemConfig.BeforeItemList[i];
                if ((string)def.AttributeMap["PVP"] == "1")
                {
                    allGameModeItemList.Add(def);
                    // Dictionary.Add throws if a before-game item's key is already among the
                    // in-game quantities.
                    allIngameItem.Add(def.Key, Manager.UserProfileManager.GetSelectedProfile().BeforeGameItemQty[def.Key]);
                }
            }
        }
        for (int i = 0; i < allGameModeItemList.Count; i++)
        {
            // Candidates with no quantity entry get no row.
            if (allIngameItem.ContainsKey(allGameModeItemList[i].Key))
            {
                Configuration iCf = Manager.ItemConfig;
                go = (GameObject)Object.Instantiate(upgradeItem);
                go.transform.parent = addTarget.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                btn = go.GetComponentInChildren<UpgradeItemButton>();
                // The quantity is passed as the level, but SetupButton replaces it with 0 for Item
                // purchases.
                btn.SetupButton(buttonHolder, PurchaseType.Item, iCf, allGameModeItemList[i], allIngameItem[allGameModeItemList[i].Key]);
                btn.OnNotEnoughCash = OnNotEnoughCash;
                upgradeButtonList.Add(btn);
            }
        }
        // Rows start hidden; ShowPanel lays out the table as well, and it is laid out again just
        // after.
        ShowPanel(false);
        addTarget.Reposition();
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

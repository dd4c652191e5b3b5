/*
 * Applies the player's items during a match. Awake adds one component per activated before-game
 * item to a shared "ActivitedItem" object and lowers the profile's before-game stock.
 * RefreshItemDict then groups the Item components on that object by their eventTime attribute.
 * ItemEventListener sends an event to the items registered for it. UseSlotItem and
 * TriggerItemEffect add a fresh component for items used on demand, and only UseSlotItem spends a
 * slot quantity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {


	private ItemConfiguration itemConfig;
	private Dictionary<GameEventType, List<Item>> activitedItemDict;

	private Dictionary<string,int> slotItemQty;

	private GameObject itemParentObject;

	private int collectedCoin;
	
	private UserProfile userProfile;
	
	/// <summary>
	/// Keys of the items active this match; in tutorial mode a fixed key is added up front.
	/// </summary>
	private List<string> activitedBuffKeys;
	
	public bool tutorialMode=false;
	
	public void Awake(){
		
		itemConfig=Manager.ItemConfig;
		collectedCoin = 0;
		userProfile=Manager.UserProfileManager.GetSelectedProfile();
		
		activitedBuffKeys = new List<string>();
		
		// tutorialMode must already be set, e.g. in the inspector, before Awake runs for this to
		// take effect.
		if(tutorialMode) {
			activitedBuffKeys.Add("CI09_LuckyPotion");
		}
		
		if(itemParentObject==null)
		{
			itemParentObject=GameObject.Find("ActivitedItem");
			if(itemParentObject==null)
			{
				itemParentObject = new GameObject("ActivitedItem");
				itemParentObject.transform.parent = this.transform;
			}
		}
		
		slotItemQty = userProfile.InGameItemQty;
		//attach the activated before-game items and consume one of each
		try {
			List<string> activatedList=userProfile.ActivatedItem;
			for(int i=0;i<activatedList.Count;i++)
			{
				Definition itemDef = itemConfig.GetDefinitionByInternalKey(activatedList[i]);
				
				string _itemType = itemDef.GetAttributeValue("itemType");
				
				// An unknown itemType, like any other exception in this block, stops the loop and
				// skips the save, though RefreshItemDict still runs.
				ItemType itemEnum = (ItemType) System.Enum.Parse(typeof(ItemType), _itemType);

				if( itemEnum == ItemType.BeforeGame ) {
					
					string[] keyParts=activatedList[i].Split('_');
					// The component class name is the second part of the key ("CI09_LuckyPotion"
					// gives "LuckyPotion") unless an itemClass attribute overrides it.
					string itemClass=keyParts[1];
					if(itemDef.AttributeMap.ContainsKey("itemClass")) {
						itemClass=(string)itemDef.AttributeMap["itemClass"];
					}
					
					Item item=(Item)itemParentObject.AddComponent(System.Type.GetType(itemClass));
					item.ItemDef=itemDef;
					
					userProfile.BeforeGameItemQty[itemDef.Key]--;
				}
				
			}
			userProfile.SaveBeforeGameItemQty();
		}
		catch(System.Exception e)
		{
			Debug.Log("** EXCEPTION "+e.Message);
		}
		RefreshItemDict();
	}
	
	public int CollectedCoin{
		get{return collectedCoin;}
		set{collectedCoin = value;}
	}
	
	public List<string> ActivitedBuffKeys{
		get{return activitedBuffKeys;}
	}
	
	public void RefreshItemDict()
	{
		activitedItemDict = new Dictionary<GameEventType, List<Item>>();
		
		// Tutorial and PvP modes register no items, so ItemEventListener finds nothing for any
		// event.
		if( tutorialMode || userProfile.GameMode == GamePlayMode.PVP || userProfile.GameMode == GamePlayMode.FakePVP ) {
			return;
		}
		
	
		Item[] items=itemParentObject.GetComponents<Item>();
	
		for(int i=0; i<items.Length;i++)
		{
			// Each attached item's eventTime attribute must parse as a GameEventType name.
			GameEventType itemEvent=(GameEventType) System.Enum.Parse(typeof(GameEventType), items[i].ItemDef.GetAttributeValue("eventTime"));

			List<Item> itemList=null;

			if (!activitedItemDict.TryGetValue(itemEvent, out itemList))
			{
			    itemList = new List<Item>();
			    itemList.Add(items[i]);
			    activitedItemDict.Add(itemEvent, itemList);
			}
			else
			{
			    itemList.Add(items[i]);
			    activitedItemDict[itemEvent] = itemList;
			}
			
			// Calling this again re-adds the keys, because activitedBuffKeys is never cleared
			// here.
			activitedBuffKeys.Add(items[i].ItemDef.Key);
			
			// Removes the first matching entry from the profile's ActivatedItem list.
			userProfile.ActivatedItem.Remove(items[i].ItemDef.Key);
		}		
	}
	
	public void ItemEventListener(GameEventType eventType, System.Object sender, System.Collections.Hashtable args)
	{
		try {
			List<Item> itemList=null;
			
			// Events with no registered items do nothing. An exception in one item stops the
			// remaining items for that event.
			if(activitedItemDict.TryGetValue(eventType, out itemList))
			{
				
				foreach(Item item in itemList )
				{
					item.TriggerEffect(eventType, args);
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log("** EXCEPTION "+e.Message+", eventType : "+eventType);
		}
	}
	
	public bool UseSlotItem(string key)
	{
		return UseSlotItem(key, new Hashtable());
	}
	
	public bool UseSlotItem(string key, System.Collections.Hashtable hashTable)
	{
		Definition itemDef = itemConfig.GetDefinitionByInternalKey (key);
		
		Item item = null;
		
		// Needs a stock of at least 1, and the key must be in the slot quantities. The added
		// component stays even when its effect fails, and stock is only spent on success.
		if( slotItemQty[itemDef.Key]-1 < 0 ) {
			return false;
		}
			
		string[] keyParts=key.Split('_');
		string itemClass=keyParts[1];
		if(itemDef.AttributeMap.ContainsKey("itemClass")) {
			itemClass=(string)itemDef.AttributeMap["itemClass"];
		}
		
		item = (Item)itemParentObject.AddComponent(System.Type.GetType(itemClass));
		item.ItemDef=itemDef;
		
		if( item.TriggerEffect(GameEventType.PlayerPressItem, hashTable)) {
			slotItemQty[itemDef.Key]--;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Works like UseSlotItem, but with no stock check and no decrement.
	/// </summary>
	public bool TriggerItemEffect(string key)
	{
		Debug.Log("TriggerItemEffect:"+key);
		Definition itemDef = itemConfig.GetDefinitionByInternalKey (key);
		
		Item item = null;
		
		string[] keyParts=key.Split('_');
		string itemClass=keyParts[1];
		if(itemDef.AttributeMap.ContainsKey("itemClass")) {
			itemClass=(string)itemDef.AttributeMap["itemClass"];
		}
		
		item = (Item)itemParentObject.AddComponent(System.Type.GetType(itemClass));
		item.ItemDef=itemDef;
		
		if( item.TriggerEffect(GameEventType.PlayerPressItem, new Hashtable())) {
			return true;
		}
		
		return false;
	}
}

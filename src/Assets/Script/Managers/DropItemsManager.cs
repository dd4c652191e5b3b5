/*
 * Spawns item pickups when a character dies, keeps each level's drop limits, and totals what the
 * player collects. Start has to run first: it builds dropLimit from the level settings, scaled
 * down on replays, and sets every dropCounter entry to zero. DropItem is the death entry point.
 * Outside replays it first runs force drops; if none happen, it rolls for a basic item and falls
 * back to the character's own item list. StartDropItem updates the counters and loads one template
 * through LoadItemResource, and the CloneItem coroutine spawns the copies. Every spawned item
 * reports its pickup to ItemPicked, and SavePickedItem and SavePickedCoins add the totals to the
 * selected profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class DropItemsManager : MonoBehaviour
{
	private const string RESOURCE_ITEM_DIR="Prefabs/Item/";
	private const string KEY_COINS_LIMIT="coinsLimit";
	private const string KEY_GEMS_LIMIT="gemsLimit";
	private const string KEY_MP_LIMIT="mpLimit";
	private const string KEY_CI_ITEM_LIMIT="dropItemLimit";
	
	private const string KEY_ITEM_PROB = "prob";
	private const string KEY_ITEM_QTY = "quantity";
		
	/// <summary>
	/// Base number of roll rounds in RandomItem; bonusRound adds further rounds on top of it.
	/// </summary>
	private const int DROP_ROUND = 1;
	
	[SerializeField]
	private Vector2 itemRandomRangeX=new Vector2(-1.6f, 0.2f);
	[SerializeField]
	private Transform itemParent;
		
	private Hero hero;
	private ItemConfiguration itemConfig;
	private LevelConfiguration levelConfig;
	private EnvManager envManager;
	private LevelDefinition levelDef;
	
	/// <summary>
	/// Counts non-forced drops of non-basic items per key, which ValidToDrop checks against the
	/// level's LimitedItem table.
	/// </summary>
	private Dictionary<string, int> dropItemSummary;
	private List<string> pickedList;
	
	private bool autoCollect=false;	//enable auto-collect will get all item when character is touched
	
	private float bonusRate=1f;		//for coins bonus
	private float bonusRound=0;
	
	/// <summary>
	/// Both dictionaries share the keys "Coins", "Gems", "MP" and dropItemLimit. A basic drop adds
	/// its quantity to its own key, and any other drop adds one to dropItemLimit.
	/// </summary>
	private Dictionary<string, int> dropCounter;
	private Dictionary<string, int> dropLimit;
	
	private int collectedCoins=0;
	private int collectedGems=0;
		
	public void Start()
	{
		itemConfig=Manager.ItemConfig;
		levelConfig=Manager.LevelConfig;
		envManager=this.gameObject.GetComponent<EnvManager>();
		
		LevelDefinition levelDefinition=Manager.LevelConfig.GetLevel(LevelManager.CurrentLevel);
		if(levelDefinition.LevelSetting.ContainsKey("bonusRate"))
		{
			// Parsed with the invariant culture, so a decimal point is read the same way on every
			// device locale.
			bonusRate=float.Parse(levelDefinition.LevelSetting["bonusRate"], CultureInfo.InvariantCulture);
		}
		
		// The hero is taken from the UnitManager on the same GameObject; CloneItem uses it only as
		// the auto-collect target.
		if(hero==null)
		{
			UnitManager unitManager=this.gameObject.GetComponent<UnitManager>();
			hero=unitManager.SummonedHero;
		}
		
		int currLevel=LevelManager.CurrentLevel;
		levelDef=levelConfig.GetLevel(currLevel);
		
		//coin limit
		dropLimit = new Dictionary<string, int>();
		
		float coinsFactor = 1f;
		float gemsFactor = 1f;
		float mpFactor = 1f;
		float itemsFactor = 1f;
			
		Definition game = Manager.GameConfig.GetDefinitionByInternalKey("game");
		if( Manager.UserProfileManager.GetSelectedProfile().IsReplay() )
		{
			// Replay factors scale every limit and the int cast truncates, so a coinsLimit of 7
			// with factor 0.5 gives 3.
			coinsFactor = float.Parse((string)game.AttributeMap["coinsLimitReplayFactor"], CultureInfo.InvariantCulture) ;
			gemsFactor = float.Parse((string)game.AttributeMap["gemsLimitReplayFactor"], CultureInfo.InvariantCulture) ;
			mpFactor = float.Parse((string)game.AttributeMap["mpLimitReplayFactor"], CultureInfo.InvariantCulture) ;
			itemsFactor = float.Parse((string)game.AttributeMap["itemsLimitReplayFactor"], CultureInfo.InvariantCulture) ;
		}								
		
		// The level settings must hold all four limit keys as integers, or Start throws here
		// before dropCounter and the other collections exist.
		dropLimit.Add( "Coins", (int)( int.Parse(levelDef.LevelSetting[KEY_COINS_LIMIT]) * coinsFactor ) );
		dropLimit.Add( "Gems", (int)( int.Parse(levelDef.LevelSetting[KEY_GEMS_LIMIT]) * gemsFactor ) );
		dropLimit.Add( "MP", (int)( int.Parse(levelDef.LevelSetting[KEY_MP_LIMIT]) * mpFactor ) );
		dropLimit.Add( KEY_CI_ITEM_LIMIT, (int)( int.Parse(levelDef.LevelSetting[KEY_CI_ITEM_LIMIT]) * itemsFactor ) );
		
		dropCounter = new Dictionary<string, int>();
		dropCounter.Add("Coins", 0);
		dropCounter.Add("Gems", 0);
		dropCounter.Add("MP", 0);
		dropCounter.Add(KEY_CI_ITEM_LIMIT, 0);
		
		dropItemSummary = new Dictionary<string, int>();	
		pickedList = new List<string>();
	}
	
	public List<string> PickedList{
		get {return pickedList;}
	}
	
	public int CollectedCoins{
		get{return collectedCoins;}
	}
	
	public int CollectedGems{
		get{return collectedGems;}
	}
	
	public float BonusRound{
		get{return bonusRound;}
		set{bonusRound = value;}
	}
	
	
	public bool AutoCollect{
		get{return autoCollect;}
		set{autoCollect = value;}
	}
	
	/// <summary>
	/// The sender must be a Character. On a replay profile force drops are skipped entirely, so
	/// only the limited random roll can drop anything.
	/// </summary>
	public void DropItem(System.Object sender)
	{
		if(!(sender is Character) || !(sender != null)){
			return;
		}
		
		Character deadChar=(Character)sender;
		
		Dictionary<string, float> itemList = new Dictionary<string, float>();
		
		if(deadChar != null && deadChar.ItemList != null){
			itemList = deadChar.ItemList;
		}
				
		bool dropped = false;
		if( Manager.UserProfileManager.GetSelectedProfile().IsReplay() ) {
			dropped=false;
		}
		else {
			// Force drops bypass the limits. When at least one happens, the random roll below is
			// skipped for this death.
			dropped = ProcessForceDrop(deadChar);
		}
		
		if(!dropped) {
			string dropKey = RandomBasicItem(deadChar);
			// A basic pick is rejected when its quantity would push the counter past the limit,
			// e.g. limit 10, counter 8, quantity 3 gives 10 < 11 and rejects it. The picked key
			// must be one of the keys created in Start.
			if(dropKey != null && dropLimit[dropKey] < dropCounter[dropKey]+int.Parse(deadChar.BasicItemDict[dropKey][KEY_ITEM_QTY]))
			{
				dropKey = null;
			}
				
			// The fallback roll over the character's item list runs only while fewer items have
			// dropped than the dropItemLimit allows.
			if(dropKey == null && dropLimit[KEY_CI_ITEM_LIMIT] > dropCounter[KEY_CI_ITEM_LIMIT])
				dropKey = RandomItem(itemList);
			
			if(dropKey == null)
				return;
			
			StartDropItem(deadChar, dropKey, deadChar.BasicItemDict.ContainsKey(dropKey), false);
		}
	}
	
	/// <summary>
	/// Exceptions are caught and logged, so a bad definition or quantity string ends only this one
	/// drop.
	/// </summary>
	private void StartDropItem(Character deadChar, string dropItemKey, bool isBasicItem, bool isForceDrop)
	{
		try 
		{
			Definition definition = itemConfig.GetDefinitionByInternalKey(dropItemKey);
			
			if(dropItemKey == "Coins"){
				int dropItemQty=int.Parse(deadChar.BasicItemDict[dropItemKey][KEY_ITEM_QTY]);
				dropItemQty=Mathf.Min(Mathf.CeilToInt(dropItemQty/200),2)+1;
			}
			
			int count=1;
			
			// A basic item spawns quantity separate pickups, and its definition's affectedValue
			// attribute is set to "1" before they are loaded.
			if(isBasicItem) {
				count=int.Parse(deadChar.BasicItemDict[definition.Key][KEY_ITEM_QTY]);
				
				definition.AttributeMap["affectedValue"]="1";
				
				if(!isForceDrop)
					dropCounter[definition.Key]+=count;

			}
			else {
				if(!isForceDrop) {
					dropCounter[KEY_CI_ITEM_LIMIT]++;
					
					if(dropItemSummary.ContainsKey(dropItemKey))
						dropItemSummary[dropItemKey]++;
					else
						dropItemSummary.Add(dropItemKey, 1);
				}
			}
			
			// This instance is only a template: CloneItem deactivates it, clones it count times
			// and then destroys it.
			GameObject newItem =LoadItemResource(null, definition);
			
			if(newItem!=null)
			{
				newItem.transform.position=deadChar.transform.position;
				//spawn corotines
				
				
				StartCoroutine(CloneItem(newItem, definition, deadChar.transform.position, count));
				
				Debug.Log("drop item : "+definition.Key+" "+newItem.name);
			}
			else {
				Debug.Log("Fail to load drop item resource, "+definition.Key);
			}
			
		}
		catch (System.Exception e)
		{
			Debug.Log("Fail to load drop item  "+e.Message);
		}
	}
	
	//===================================coroutines monster
	private IEnumerator CloneItem(GameObject itemInstance, Definition itemDef, Vector3 startPos, int times){
		
		string itemName=itemInstance.name;
		
		itemInstance.gameObject.transform.position=startPos;
		itemInstance.gameObject.SetActiveRecursively(false);
		
		for(int i=0; i<times; i++)
		{
			yield return new WaitForSeconds(.5f/times);
			// Cloning goes through LoadItemResource again, so each copy gets its own pick handler,
			// parent and launch velocity.
			GameObject cloneItem=LoadItemResource(itemInstance, itemDef);
			// Each copy takes the template's name plus a three-digit index, e.g. suffix 000, 001,
			// 002.
			cloneItem.name=itemName+i.ToString("000");
			
			Vector3 randomPos=startPos;
			randomPos.z=-2f;
			
			cloneItem.transform.position=randomPos;
			
			cloneItem.gameObject.SetActiveRecursively(true); 	
			// FloorHeight is the y where the character died, and BoundInMap then clamps x into the
			// stage.
			cloneItem.GetComponent<Item>().FloorHeight=startPos.y;
			
			envManager.BoundInMap(cloneItem);
			
			if(autoCollect)
			{
				cloneItem.GetComponent<Item>().SentAutoCollect(hero, autoCollect);
			}
		}
		
		Destroy(itemInstance);
	}
	
	private void ItemPicked(Item sender){
		
		// Only an exact Coins type counts as coins here. Gems are matched by key, and every other
		// pickup adds its key to pickedList once, so duplicates are kept.
		if(typeof(Coins)==sender.GetType()) {
			
			collectedCoins+=(int)sender.affectedValue;
			
			Debug.Log("Coins collected =  "+collectedCoins+"("+(int)sender.affectedValue+")");
		}
		else {
			
			string itemKey=sender.ItemDef.Key;
			if(itemKey == "Gems"){
				collectedGems+=(int)sender.affectedValue;
			}
			else
				pickedList.Add(itemKey);
			
			Debug.Log("item Picked "+itemKey);
		}
	}
	
	public GameObject LoadItem(Definition itemDef)
	{
		return LoadItemResource(null, itemDef);
	}
	
	/// <summary>
	/// With a source object, that object is cloned. Otherwise a prefab path is chosen. A "hidden"
	/// attribute other than "0" wins, then resourceName, then the part of the key before the first
	/// underscore (e.g. "CI09_LuckyPotion" becomes "Prefabs/Item/CI09"). Failing all three, the key
	/// itself is used. On an exception the path is logged and whatever object exists so far is
	/// returned, possibly null.
	/// </summary>
	public GameObject LoadItemResource(GameObject sourceObject, Definition itemDef)
	{
		GameObject newItem=sourceObject;
		string itemPath=null;
		
		try {
			
			if( newItem == null ){
				itemPath = "Prefabs/Item//" + itemDef.Key;
				
				if( itemDef.AttributeMap.ContainsKey("hidden") && (string)itemDef.AttributeMap["hidden"] != "0" ) {
					itemPath = "Prefabs/Item/Present";
				}
				else if(itemDef.AttributeMap.ContainsKey("resourceName")) {
					itemPath = RESOURCE_ITEM_DIR + itemDef.AttributeMap["resourceName"];
				}
				else {
					string[] keyParts = itemDef.Key.Split('_');
					if(keyParts.Length > 1) {
						itemPath = RESOURCE_ITEM_DIR + keyParts[0];
					}
				}	
				newItem = (GameObject)GameObject.Instantiate( Resources.Load(itemPath, typeof(GameObject)) );
			} else {
				newItem = (GameObject)GameObject.Instantiate( sourceObject );
			}
			
			
				
			newItem.transform.parent=itemParent;
			
			Item itemScript=newItem.GetComponent<Item>();
			
			itemScript.ItemDef=itemDef;
						
			string keyword="appearDuration";
			if(itemDef.AttributeMap.ContainsKey(keyword)) {
				itemScript.SetAppearTime(float.Parse((string)itemDef.AttributeMap[keyword], CultureInfo.InvariantCulture));
			}
			
			// The handler is added to every loaded instance, so each copy reports its own pickup.
			itemScript.itemPickEvent +=  ItemPicked;
			
			if(itemScript.rigidbody)
			{
				//start animation
				itemScript.rigidbody.isKinematic=false;
				itemScript.rigidbody.useGravity=true;
				itemScript.rigidbody.WakeUp();
				
				// The item is launched upward at speed 3, with an x speed drawn from
				// itemRandomRangeX (between -1.6 and 0.2 by default).
				itemScript.rigidbody.velocity=new Vector3(Random.Range(itemRandomRangeX.x, itemRandomRangeX.y), 3, 0);
			}
			
		}
		catch (System.Exception e)
		{
			Debug.Log(itemPath);
			Debug.Log("** EXCEPTION "+e.Message);
		}
		
		return newItem;
	}
	
	/// <summary>
	/// Every entry with probability 1 or more from either dictionary is dropped without touching
	/// the counters. A key that qualifies in both dictionaries is listed, and dropped, twice.
	/// </summary>
	private bool ProcessForceDrop(Character deadChar)
	{
		List<string> forceDropItemList=new List<string>();
		
		foreach (KeyValuePair<string, Dictionary<string, string>> entry in deadChar.BasicItemDict)
    	{
			if(float.Parse(entry.Value[KEY_ITEM_PROB], CultureInfo.InvariantCulture)>=1f)
				forceDropItemList.Add(entry.Key);
    	}
		
		if(deadChar.ItemList != null)
		foreach (KeyValuePair<string, float> entry in deadChar.ItemList)
    	{
			if(entry.Value>=1f)
				forceDropItemList.Add(entry.Key);
    	}
		
		for(int i=0; i<forceDropItemList.Count; i++)
		{
			Debug.Log("forceDropItemList  "+forceDropItemList[i]);
			StartDropItem(deadChar, forceDropItemList[i], deadChar.BasicItemDict.ContainsKey(forceDropItemList[i]), true);
		}

		return forceDropItemList.Count>0;
	}
	
	/// <summary>
	/// Cumulative roll in dictionary order. With Coins 0.3 and Gems 0.2, a seed of 0.1 gives Coins,
	/// 0.4 gives Gems and 0.7 gives null. The seed is drawn before the null check.
	/// </summary>
	private string RandomBasicItem(Character deadCharacter)
	{
		Utils.SeedRandomizer();
		float seed = UnityEngine.Random.Range(0.0f, 1.0f);
		float probs = 0.0f;
		
		if(deadCharacter.BasicItemDict==null)
			return null;
		
		foreach (KeyValuePair<string, Dictionary<string, string>> entry in deadCharacter.BasicItemDict)
		{
			float threshold = probs + float.Parse( entry.Value[KEY_ITEM_PROB], CultureInfo.InvariantCulture );
			if(seed < threshold) {
				return entry.Key;
			}
			else {
				probs += float.Parse( entry.Value[KEY_ITEM_PROB], CultureInfo.InvariantCulture );
			}
		}
		
		return null;
	}
	
	private string RandomItem(Dictionary<string, float> droppableItem){
		Utils.SeedRandomizer();
		
		// Runs DROP_ROUND + bonusRound rounds, so a bonusRound of 1 gives two chances at a valid
		// item.
		for(int i=0; i<DROP_ROUND+bonusRound; i++)
		{
			float seed = UnityEngine.Random.Range(0.0f, 1.0f);
			float probs = 0.0f;
			foreach (string key in droppableItem.Keys)
			{
				
				float threshold = probs + droppableItem[key];
				if(seed < threshold)
				{
					// A rejected key leaves probs unchanged, so its share passes to later keys.
					// With A 0.5 rejected and B 0.3, a seed of 0.2 returns B.
					if(ValidToDrop(key))
						return key;
				}
				else
				{
					probs += droppableItem[key];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only keys listed in the level's LimitedItem with a positive limit can drop, and only until
	/// that many have dropped; a limit of 2 with a summary of 2 returns false.
	/// </summary>
	private bool ValidToDrop(string dropItemKey)
	{
		if(!levelDef.LimitedItem.ContainsKey(dropItemKey)) {
			return false;
		}
		
		int limit = int.Parse(levelDef.LimitedItem[dropItemKey]);
		
		if(limit<=0) {
			return false;
		}
		
		// if it reach limit, the item cannot be dropped
		if (dropItemSummary.ContainsKey(dropItemKey) && limit<=dropItemSummary[dropItemKey]) {
			return false;
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Each picked key raises the in-game stock first, otherwise the before-game stock; keys in
	/// neither are ignored. pickedList and collectedGems are not reset, so every call adds them
	/// again.
	/// </summary>
	public void SavePickedItem()
	{
		UserProfile userProfile=Manager.UserProfileManager.GetSelectedProfile();

		foreach(string itemKey in pickedList)	
 		{
 			Debug.Log("SavePickedItem - " + itemKey);

			if(userProfile.InGameItemQty.ContainsKey(itemKey)) {
				userProfile.InGameItemQty[itemKey]++;
			}
			else if(userProfile.BeforeGameItemQty.ContainsKey(itemKey)) {
				userProfile.BeforeGameItemQty[itemKey]++;
			}
				
		}
		
		userProfile.Gems+=collectedGems;
	}
	
	public void SavePickedCoins()
	{
		UserProfile userProfile=Manager.UserProfileManager.GetSelectedProfile();
		userProfile.Coins+=collectedCoins;
	}
	
		
	/// <summary>
	/// Builds a comma-separated string of the picked items' icons, followed by one "cookie_big"
	/// entry per gem when addGems is true. For example, icons a and b with two gems give
	/// "a,b,cookie_big,cookie_big".
	/// </summary>
	public string GetPickedItemIcons(bool addGems)
	{
		string itemIconStr = string.Empty;
		
		for( int i=0; i<pickedList.Count; i++ ) {
			
			Definition itemDef = itemConfig.GetDefinitionByInternalKey(pickedList[i]);
			
			if( itemDef.AttributeMap["icon"] != null ) {
				itemIconStr += itemDef.GetAttributeValue("icon");
				
				if( i < pickedList.Count-1 ) {
					itemIconStr += ",";
				}
			}
		}
		
		if( pickedList.Count > 0 && collectedGems > 0 && addGems ) {
			itemIconStr += ",";
		}
		
		
		if( addGems ) {
			for( int i=0; i<collectedGems; i++ ) {
				itemIconStr += "cookie_big";
				if (i < collectedGems -1){
					itemIconStr += ",";
				}
			}
		}
		
		
		Debug.Log("GetPickedItemIcons - " + itemIconStr);
		return itemIconStr;

	}
	
}

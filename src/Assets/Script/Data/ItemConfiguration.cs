/*
 * The constructor sorts the parsed entries once into four lists by itemType and mode; the getters
 * hand out those lists themselves. Entries of any other itemType, such as the basic drops, are
 * reachable only through the base lookup by key.
 */
using System.Collections;

// The items: basic drops (Coins, Gems, MP), in-game slot items (mode="PVE" or "PVP" when not shared by both) and before-game items.
public class ItemConfiguration : Configuration
{
	private ArrayList sharedInGameItems = new ArrayList();
	private ArrayList pveInGameItems = new ArrayList();
	private ArrayList pvpInGameItems = new ArrayList();
	private ArrayList beforeItemList = new ArrayList();

	public ItemConfiguration(string resourcePath) : base(resourcePath)
	{
		foreach (Definition def in definitions)
		{
			string itemType = def.GetAttributeValue("itemType");
			string mode = def.GetAttributeValue("mode");
			if (itemType == "BeforeGame")
			{
				beforeItemList.Add(def);
			}
			else if (itemType == "InGame")
			{
				(mode == "PVE" ? pveInGameItems : mode == "PVP" ? pvpInGameItems : sharedInGameItems).Add(def);
			}
		}
	}

	public ArrayList GetSharedInGameItemList()
	{
		return sharedInGameItems;
	}

	public ArrayList GetPVEInGameItemList()
	{
		return pveInGameItems;
	}

	public ArrayList GetPVPInGameItemList()
	{
		return pvpInGameItems;
	}

	public ArrayList BeforeItemList
	{
		get { return beforeItemList; }
	}
}

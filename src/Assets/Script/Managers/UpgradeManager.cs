using System.Collections;
using UnityEngine;

// The upgrade menu's purchases on the selected profile: the purse, unlocking and levelling the hero, auto-heroes, units
// and special attacks, and buying items.
public class UpgradeManager : MonoBehaviour
{
	// Takes the price from the purse (a negative price adds to it), saves, and gives the purse after paying.
	public int Purchase(BuyUnit unit, int price)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		if (unit == BuyUnit.Coins)
		{
			profile.Coins -= price;
		}
		else
		{
			profile.Gems -= price;
		}
		profile.SaveUserProfile();
		return unit == BuyUnit.Coins ? profile.Coins : profile.Gems;
	}

	// Buys the key's next level (its unlock when not owned; one more of an item) when the purse allows it; false when
	// the purse is short or the key is at its top level.
	public bool Upgrade(PurchaseType type, Configuration config, string key)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Definition def = config.GetDefinitionByInternalKey(key);
		int level = int.Parse(profile.GetCurrectLevel(config, key).LevelNum);
		ObjectLevelDefinition levelDef = config.GetSpecificLevel(key, level);
		string price = levelDef == null ? def.GetAttributeValue("unlockPrice") : levelDef.GetAttributeValue("upgradePrice");
		BuyUnit unit = (BuyUnit)System.Enum.Parse(typeof(BuyUnit), levelDef == null ? def.GetAttributeValue("buyUnit") : levelDef.GetAttributeValue("buyUnit"));
		if (price == "Max" || (unit == BuyUnit.Coins ? profile.Coins : profile.Gems) < int.Parse(price))
		{
			return false;
		}
		SetLevel(profile, type, key, Mathf.Max(level, 0) + 1);
		Purchase(unit, int.Parse(price));
		return true;
	}

	// Unlocks a free key that is not owned yet once the player has reached its unlock level.
	public bool AutoUnlock(PurchaseType type, Configuration config, Definition def)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		ObjectLevelDefinition owned = profile.GetCurrectLevel(config, def.Key);
		if (type == PurchaseType.Item || owned == null || owned.LevelNum != "-1" || def.GetAttributeValue("unlockPrice") != "0"
			|| NextUnlockLevel(type, def) > ReachedLevel(profile))
		{
			return false;
		}
		SetLevel(profile, type, def.Key, 1);
		profile.SaveUserProfile();
		return true;
	}

	// The global level from which the key can be bought (0: always).
	public int NextUnlockLevel(PurchaseType type, Definition def)
	{
		string level = def.GetAttributeValue("unlockLevel");
		return level == null ? 0 : int.Parse(level);
	}

	// The global level of the last stage the player has reached.
	private int ReachedLevel(UserProfile profile)
	{
		int dungeon = profile.GetLastDungeon();
		return Manager.DungeonConfig.GetStageLevel(dungeon, profile.GetLastStage(dungeon));
	}

	private void SetLevel(UserProfile profile, PurchaseType type, string key, int level)
	{
		ObjectLevelDefinition levelDef = new ObjectLevelDefinition(level.ToString(), new Hashtable());
		switch (type)
		{
			case PurchaseType.Hero:
				profile.HeroLevel = level;
				break;
			case PurchaseType.AutoHero:
				profile.AllAutoHeroLevel[key] = levelDef;
				break;
			case PurchaseType.SpecialSkill:
				profile.SPLevel[key] = levelDef;
				break;
			case PurchaseType.Item:
				if (profile.InGameItemQty.ContainsKey(key))
				{
					profile.InGameItemQty[key]++;
				}
				else
				{
					profile.BeforeGameItemQty[key]++;
				}
				break;
			default:
				profile.AllArmyLevel[key] = levelDef;
				break;
		}
	}
}

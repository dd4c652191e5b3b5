using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// Heroes, auto-heroes, summon units and enemies; fills a spawned Character with its unit's stats at a level.
public class ArmyUnitConfiguration : Configuration, IConfiguration
{
	/// <summary>
	/// Order matters: the first of these keys that the unit itself gives is the attack stat, and
	/// later keys are not read.
	/// </summary>
	private static readonly string[] ATTACK_KEYS = { "attackDamage", "rangeAtkDamage", "rangeHeal", "damage" };

	public ArmyUnitConfiguration(string resourcePath) : base(resourcePath)
	{
	}

	public bool IsUnitKey(string key)
	{
		return GetDefinitionByInternalKey(key) != null;
	}

	public ArrayList GetArmuUnitList()
	{
		return UnitList(false);
	}

	public ArrayList GetEnemyUnitList()
	{
		return UnitList(true);
	}

	private ArrayList UnitList(bool enemy)
	{
		ArrayList list = new ArrayList();
		foreach (Definition def in definitions)
		{
			// A unit with no unitType, or any type other than "EnemyUnit", counts as an army unit.
			if ((def.GetAttributeValue("unitType") == "EnemyUnit") == enemy)
			{
				list.Add(def);
			}
		}
		return list;
	}

	// An enemy: the stats written on the unit itself.
	public Character SetupConfig(Definition unitDef, Character paramChar)
	{
		return SetupConfig(unitDef, paramChar, 0);
	}

	// A stat is read from the unit's level when that level gives it, else from the unit; the attack is the first of
	// attackDamage, rangeAtkDamage, rangeHeal and damage that the unit gives.
	public Character SetupConfig(Definition unitDef, Character paramChar, int level)
	{
		ObjectLevelDefinition levelDef = GetSpecificLevel(unitDef.Key, level);
		// maxLife must come from the level or the unit, or the parse throws. Hp starts full.
		paramChar.MaxHp = float.Parse(Stat(unitDef, levelDef, "maxLife"), CultureInfo.InvariantCulture);
		paramChar.Hp = paramChar.MaxHp;
		string attackKey = null;
		// The attack key is chosen from the unit's own attributes only. A level can override that
		// key's value but cannot bring in another key.
		for (int i = 0; attackKey == null && i < ATTACK_KEYS.Length; i++)
		{
			if (unitDef.GetAttributeValue(ATTACK_KEYS[i]) != null)
			{
				attackKey = ATTACK_KEYS[i];
			}
		}
		paramChar.AttackDamage = attackKey == null ? 0 : float.Parse(Stat(unitDef, levelDef, attackKey), CultureInfo.InvariantCulture);
		// moveSpeed is never read from the level. When the unit lacks it, the Character keeps its
		// current speed.
		if (unitDef.GetAttributeValue("moveSpeed") != null)
		{
			paramChar.MoveSpeed = float.Parse(unitDef.GetAttributeValue("moveSpeed"), CultureInfo.InvariantCulture);
		}

		// drops: <basicItem><Coins prob=".." quantity=".."/></basicItem> and <dropItem CI07_MPPotion="prob"/>
		paramChar.BasicItemDict = new Dictionary<string, Dictionary<string, string>>();
		Definition basicItems = (Definition)unitDef.ChildObjectMap["basicItem"];
		if (basicItems != null)
		{
			foreach (DictionaryEntry entry in basicItems.ChildObjectMap)
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				foreach (DictionaryEntry attribute in ((Definition)entry.Value).AttributeMap)
				{
					values[(string)attribute.Key] = (string)attribute.Value;
				}
				paramChar.BasicItemDict[(string)entry.Key] = values;
			}
		}
		paramChar.ItemList = new Dictionary<string, float>();
		Definition dropItems = (Definition)unitDef.ChildObjectMap["dropItem"];
		if (dropItems != null)
		{
			foreach (DictionaryEntry attribute in dropItems.AttributeMap)
			{
				paramChar.ItemList[(string)attribute.Key] = float.Parse((string)attribute.Value, CultureInfo.InvariantCulture);
			}
		}
		return paramChar;
	}

	private static string Stat(Definition unitDef, ObjectLevelDefinition levelDef, string name)
	{
		if (levelDef != null && levelDef.HasAttribute(name))
		{
			return levelDef.GetAttributeValue(name);
		}
		return unitDef.GetAttributeValue(name);
	}
}

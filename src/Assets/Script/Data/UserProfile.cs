/*
 * ReloadUserProfile first computes a new profile's values from the configurations (dungeon 1 open,
 * default-equipped special attacks, default levels and quantities), then reads each field from
 * PlayerPrefs and falls back to those values where no key is stored. SaveUserProfile writes every
 * field back as text, through helpers that mirror the readers: ToList and Join, ToTable and
 * FromTable, ToLevels and FromLevels. Since the constructor reloads at once, Manager's
 * configurations must be loaded before a profile is created. RestoreDefault sets useDefaults so
 * that Read ignores stored keys, then saves the result over them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// One hero's save (each hero has its own), kept in PlayerPrefs as plain text under "<HeroKey>.<Field>": numbers,
// lists "a,b,c", tables "key:value,key:value" and, for SlotItemKey, lists joined with ";".
// LevelProgress[dungeon] is the highest stage reached in that dungeon: 0 locked, total stages + 1 all cleared (index 0 unused).
// The level tables hold the level owned of each unit, auto-hero and special attack ("-1": not owned); a new profile takes
// its levels and item quantities from the configurations' "default" attributes.
public class UserProfile
{
	/// <summary>
	/// Index 2, the first unit slot, starts with G01; every other slot is locked.
	/// </summary>
	private const string DEFAULT_SUMMON_ARMY = "Lock,Lock,G01,Lock,Lock,Lock";

	private string heroKey;
	/// <summary>
	/// While true, Read returns the default for every field; set only for the duration of
	/// RestoreDefault's reload.
	/// </summary>
	private bool useDefaults;

	public bool isPassedTutorial;
	public bool isWatchedOpening;

	public UserProfile(string heroKey)
	{
		this.heroKey = heroKey;
		ReloadUserProfile();
	}

	public GamePlayMode GameMode { get; set; }
	public int HeroLevel { get; set; }
	public int Coins { get; set; }
	public int Gems { get; set; }
	public int CurrentDungeon { get; set; }
	public int CurrentStage { get; set; }
	public int UnlockNotificationDungeon { get; set; }
	public int UnlockNotificationLevel { get; set; }
	public int SummonLimit { get; set; }
	public bool IsGameEnded { get; set; }
	public List<int> LevelProgress { get; private set; }
	public List<string> SelectedSummonArmy { get; private set; }
	public List<string> SelectedSP { get; private set; }
	public List<string> ActivatedItem { get; private set; }
	public Dictionary<string, ObjectLevelDefinition> AllArmyLevel { get; private set; }
	public Dictionary<string, ObjectLevelDefinition> AllAutoHeroLevel { get; private set; }
	public Dictionary<string, ObjectLevelDefinition> SPLevel { get; private set; }
	public Dictionary<string, int> InGameItemQty { get; private set; }
	public Dictionary<string, int> BeforeGameItemQty { get; private set; }
	public List<List<string>> SlotItemKey { get; private set; }

	public string HeroKey
	{
		get { return heroKey; }
	}

	// The six summon slots (two auto-heroes, four units; "Lock" when empty) under the name the battle's preload uses.
	public List<string> SelectedArmy
	{
		get { return SelectedSummonArmy; }
	}

	public int GetLastDungeon()
	{
		// Highest dungeon with progress above 0, at least 1: LevelProgress [0,4,1,0] gives 2.
		int last = 1;
		for (int dungeon = 1; dungeon < LevelProgress.Count; dungeon++)
		{
			if (LevelProgress[dungeon] > 0)
			{
				last = dungeon;
			}
		}
		return last;
	}

	public int GetLastStage(int dungeon)
	{
		// Progress reaches total stages + 1 once all are cleared, so the minimum keeps a playable
		// stage: 6 with 5 stages gives 5.
		return Mathf.Min(LevelProgress[dungeon], Manager.DungeonConfig.GetTotalStages(dungeon));
	}

	public bool IsDungeonUnlocked(int dungeon)
	{
		// Bounds are checked before indexing; dungeon 0 is the unused slot and always counts as
		// locked.
		return dungeon > 0 && dungeon < LevelProgress.Count && LevelProgress[dungeon] > 0;
	}

	public bool IsStageUnlocked(int dungeon, int stage)
	{
		// Progress 3 unlocks stages 1 to 3.
		return IsDungeonUnlocked(dungeon) && stage <= LevelProgress[dungeon];
	}

	// The current stage was cleared before.
	public bool IsReplay()
	{
		// With progress 4 in the current dungeon, stage 2 is a replay and stage 4 is not.
		return CurrentStage < LevelProgress[CurrentDungeon];
	}

	// The level owned of a key of that configuration; items are never levelled ("-1"); null for a key the profile does not hold.
	public ObjectLevelDefinition GetCurrectLevel(Configuration config, string key)
	{
		ObjectLevelDefinition level;
		// Checked in this order, so a key found in both AllAutoHeroLevel and AllArmyLevel returns
		// the auto-hero level.
		if (config is ItemConfiguration)
		{
			return new ObjectLevelDefinition("-1", new Hashtable());
		}
		if (config is SpecialAttackConfiguration)
		{
			return SPLevel.TryGetValue(key, out level) ? level : null;
		}
		if (key == heroKey)
		{
			// Built fresh on each call from HeroLevel; changing the returned object does not
			// change HeroLevel.
			return new ObjectLevelDefinition(HeroLevel.ToString(), new Hashtable());
		}
		if (AllAutoHeroLevel.TryGetValue(key, out level) || AllArmyLevel.TryGetValue(key, out level))
		{
			return level;
		}
		return null;
	}

	public void ReloadUserProfile()
	{
		SpecialAttackConfiguration sp = Manager.SpConfig;
		ItemConfiguration items = Manager.ItemConfig;
		List<string> progress = new List<string>();
		// One entry per dungeon plus index 0: three dungeons give "0,1,0,0".
		for (int dungeon = 0; dungeon <= Manager.DungeonConfig.GetTotalDungeons(); dungeon++)
		{
			progress.Add(dungeon == 1 ? "1" : "0");
		}
		List<string> equipped = new List<string>();
		foreach (Definition def in sp.GetHeroSPList(heroKey))
		{
			// A special attack with a default level above 0 starts equipped.
			if (int.Parse(def.GetAttributeValue("default")) > 0)
			{
				equipped.Add(def.Key);
			}
		}
		List<string> army = new List<string>(), autoHeroes = new List<string>(), spLevels = new List<string>();
		List<string> inGameItems = new List<string>(), beforeGameItems = new List<string>();
		// army takes every non-SummonHero entry of the army and environment configurations;
		// autoHeroes takes only the SummonHero entries of the army configuration.
		AddDefaults(army, Manager.ArmyUnitConfig.GetArmuUnitList(), false);
		AddDefaults(army, Manager.EnvUnitConfig.GetArmuUnitList(), false);
		AddDefaults(autoHeroes, Manager.ArmyUnitConfig.GetArmuUnitList(), true);
		AddDefaults(spLevels, sp.GetHeroSPList(heroKey), false);
		AddDefaults(inGameItems, items.GetSharedInGameItemList(), false);
		AddDefaults(inGameItems, items.GetPVEInGameItemList(), false);
		AddDefaults(inGameItems, items.GetPVPInGameItemList(), false);
		AddDefaults(beforeGameItems, items.BeforeItemList, false);

		HeroLevel = int.Parse(Read("HeroLevel", "1"));
		Coins = int.Parse(Read("Coins", "500"));
		Gems = int.Parse(Read("Gems", "0"));
		CurrentDungeon = int.Parse(Read("CurrentDungeon", "1"));
		CurrentStage = int.Parse(Read("CurrentStage", "1"));
		UnlockNotificationDungeon = int.Parse(Read("UnlockNotificationDungeon", "0"));
		UnlockNotificationLevel = int.Parse(Read("UnlockNotificationLevel", "0"));
		SummonLimit = int.Parse(Read("SummonLimit", "2"));
		// bool.Parse reads back the "True"/"False" text that Write stores through ToString.
		isPassedTutorial = bool.Parse(Read("PassedTutorial", "False"));
		isWatchedOpening = bool.Parse(Read("WatchedOpening", "False"));
		IsGameEnded = bool.Parse(Read("GameEnded", "False"));
		LevelProgress = new List<int>();
		// A stored list is taken as saved, even when its length no longer matches the dungeon
		// count.
		foreach (string stage in ToList(Read("LevelProgress", Join(progress))))
		{
			LevelProgress.Add(int.Parse(stage));
		}
		SelectedSummonArmy = ToList(Read("SelectedSummonArmy", DEFAULT_SUMMON_ARMY));
		SelectedSP = ToList(Read("SelectedSP", Join(equipped)));
		// The empty default gives an empty list through ToList's length check, not one empty
		// entry.
		ActivatedItem = ToList(Read("ActivatedItem", ""));
		AllArmyLevel = ToLevels(Read("AllArmyLevel", Join(army)));
		AllAutoHeroLevel = ToLevels(Read("AllAutoHeroLevel", Join(autoHeroes)));
		SPLevel = ToLevels(Read("SPLevel", Join(spLevels)));
		InGameItemQty = ToTable(Read("InGameItemQty", Join(inGameItems)));
		BeforeGameItemQty = ToTable(Read("BeforeGameItemQty", Join(beforeGameItems)));
		SlotItemKey = new List<List<string>>();
		// The default ";" splits into two empty strings, so a new profile has two empty slot
		// lists.
		foreach (string slots in Read("SlotItemKey", ";").Split(';'))
		{
			SlotItemKey.Add(ToList(slots));
		}
	}

	public void SaveUserProfile()
	{
		Write("HeroLevel", HeroLevel);
		Write("Coins", Coins);
		Write("Gems", Gems);
		Write("CurrentDungeon", CurrentDungeon);
		Write("CurrentStage", CurrentStage);
		Write("UnlockNotificationDungeon", UnlockNotificationDungeon);
		Write("UnlockNotificationLevel", UnlockNotificationLevel);
		Write("SummonLimit", SummonLimit);
		Write("PassedTutorial", isPassedTutorial);
		Write("WatchedOpening", isWatchedOpening);
		Write("GameEnded", IsGameEnded);
		List<string> progress = new List<string>();
		foreach (int stage in LevelProgress)
		{
			progress.Add(stage.ToString());
		}
		Write("LevelProgress", Join(progress));
		Write("SelectedSummonArmy", Join(SelectedSummonArmy));
		Write("SelectedSP", Join(SelectedSP));
		Write("ActivatedItem", Join(ActivatedItem));
		Write("AllArmyLevel", FromLevels(AllArmyLevel));
		Write("AllAutoHeroLevel", FromLevels(AllAutoHeroLevel));
		Write("SPLevel", FromLevels(SPLevel));
		Write("InGameItemQty", FromTable(InGameItemQty));
		List<string> slots = new List<string>();
		foreach (List<string> list in SlotItemKey)
		{
			slots.Add(Join(list));
		}
		// Slots are separated by ";" and keys within a slot by ",": "a,b;c" reads back as
		// [[a,b],[c]].
		Write("SlotItemKey", string.Join(";", slots.ToArray()));
		// Kept in its own method so the before-game quantities can be saved without the rest.
		SaveBeforeGameItemQty();
	}

	public void SaveBeforeGameItemQty()
	{
		Write("BeforeGameItemQty", FromTable(BeforeGameItemQty));
	}

	// Back to a new profile, saved.
	internal void RestoreDefault()
	{
		// Reload with defaults, then save, so the defaults overwrite every stored field of this
		// hero.
		useDefaults = true;
		ReloadUserProfile();
		useDefaults = false;
		SaveUserProfile();
	}

	private string Read(string field, string defaultValue)
	{
		string key = heroKey + "." + field;
		// For a hero key K, the field "Coins" is read from the PlayerPrefs key "K.Coins".
		return useDefaults || !PlayerPrefs.HasKey(key) ? defaultValue : PlayerPrefs.GetString(key);
	}

	private void Write(string field, object value)
	{
		PlayerPrefs.SetString(heroKey + "." + field, value.ToString());
	}

	// Adds "key:default" (a new profile's level or quantity) of the entries that give one, auto-heroes alone or all but them.
	private static void AddDefaults(List<string> entries, IEnumerable defs, bool autoHeroes)
	{
		foreach (Definition def in defs)
		{
			// With autoHeroes false, every entry whose unitType is not "SummonHero", including
			// entries with no unitType such as items and special attacks, is taken.
			if (def.GetAttributeValue("default") != null && (def.GetAttributeValue("unitType") == "SummonHero") == autoHeroes)
			{
				entries.Add(def.Key + ":" + def.GetAttributeValue("default"));
			}
		}
	}

	private static string Join(List<string> list)
	{
		return string.Join(",", list.ToArray());
	}

	private static List<string> ToList(string text)
	{
		return text.Length == 0 ? new List<string>() : new List<string>(text.Split(','));
	}

	private static Dictionary<string, int> ToTable(string text)
	{
		Dictionary<string, int> table = new Dictionary<string, int>();
		foreach (string entry in ToList(text))
		{
			// "G01:2,A:1" gives G01 = 2 and A = 1; a repeated key keeps its last value.
			string[] pair = entry.Split(':');
			table[pair[0]] = int.Parse(pair[1]);
		}
		return table;
	}

	private static Dictionary<string, ObjectLevelDefinition> ToLevels(string text)
	{
		Dictionary<string, ObjectLevelDefinition> levels = new Dictionary<string, ObjectLevelDefinition>();
		foreach (KeyValuePair<string, int> entry in ToTable(text))
		{
			// Only the level number is kept; these levels have no attributes, so GetAttributeValue
			// on them returns null.
			levels[entry.Key] = new ObjectLevelDefinition(entry.Value.ToString(), new Hashtable());
		}
		return levels;
	}

	private static string FromTable(Dictionary<string, int> table)
	{
		List<string> entries = new List<string>();
		foreach (KeyValuePair<string, int> entry in table)
		{
			entries.Add(entry.Key + ":" + entry.Value);
		}
		return Join(entries);
	}

	private static string FromLevels(Dictionary<string, ObjectLevelDefinition> levels)
	{
		List<string> entries = new List<string>();
		foreach (KeyValuePair<string, ObjectLevelDefinition> entry in levels)
		{
			// Writes LevelNum in the "key:level" form that ToLevels reads back.
			entries.Add(entry.Key + ":" + entry.Value.LevelNum);
		}
		return Join(entries);
	}
}

using System.Collections.Generic;

// The heroes' special attacks (hero="HeroN"): hit i deals damage<i> (per level) hitCount<i> times (per attack).
public class SpecialAttackConfiguration : Configuration
{
	public readonly string[] KEY_ATTACK_DAMAGE = { "damage1", "damage2" };
	public readonly string[] KEY_ATTACK_HIT_COUNT = { "hitCount1", "hitCount2" };

	public SpecialAttackConfiguration(string resourcePath) : base(resourcePath)
	{
	}

	public List<Definition> GetHeroSPList(string heroKey)
	{
		List<Definition> list = new List<Definition>();
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue("hero") == heroKey)
			{
				list.Add(def);
			}
		}
		return list;
	}

	// Gives the spawned hero its equipped special attacks, each at the selected profile's level of it (level 1 when it owns none).
	public void SetupConfig(Definition heroDef, Hero hero, List<string> spKeys)
	{
		IDictionary<string, ObjectLevelDefinition> owned = Manager.UserProfileManager.GetSelectedProfile().SPLevel;
		hero.SpecialAttacks = new Dictionary<string, ObjectLevelDefinition>();
		foreach (string key in spKeys)
		{
			int level = owned.ContainsKey(key) ? int.Parse(owned[key].LevelNum) : 1;
			hero.SpecialAttacks[key] = GetSpecificLevel(key, level < 1 ? 1 : level);
		}
	}
}

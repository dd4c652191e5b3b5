using System.Collections;

// The dungeons, numbered from 1; a dungeon's levels="l1,l2,..." lists the global level of each of its stages,
// served as its "levelConfig" child (attribute "<stage>" = level).
public class DungeonConfiguration : Configuration
{
	public DungeonConfiguration(string resourcePath) : base(resourcePath)
	{
		foreach (Definition def in definitions)
		{
			Definition levelConfig = new Definition("levelConfig");
			string[] levels = def.GetAttributeValue("levels").Split(',');
			for (int i = 0; i < levels.Length; i++)
			{
				levelConfig.AttributeMap[(i + 1).ToString()] = levels[i];
			}
			def.ChildObjectMap["levelConfig"] = levelConfig;
		}
	}

	public Definition getDungeonSetting(int dungeon)
	{
		return GetDefinitionByInternalKey(dungeon.ToString());
	}

	public int GetTotalDungeons()
	{
		return definitions.Count;
	}

	public int GetTotalStages(int dungeon)
	{
		return LevelConfig(dungeon).AttributeMap.Count;
	}

	public int GetStageLevel(int dungeon, int stage)
	{
		return int.Parse(LevelConfig(dungeon).GetAttributeValue(stage.ToString()));
	}

	// {dungeon, stage} of a global level; null when no stage plays it.
	public int[] GetDungeonStageFromLevel(int level)
	{
		for (int dungeon = 1; dungeon <= GetTotalDungeons(); dungeon++)
		{
			for (int stage = 1; stage <= GetTotalStages(dungeon); stage++)
			{
				if (GetStageLevel(dungeon, stage) == level)
				{
					return new int[] { dungeon, stage };
				}
			}
		}
		return null;
	}

	private Definition LevelConfig(int dungeon)
	{
		return (Definition)getDungeonSetting(dungeon).ChildObjectMap["levelConfig"];
	}
}

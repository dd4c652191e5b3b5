/*
 * The XML is walked twice: the base constructor keeps each level as a Definition
 * (GetLevelSetting), then this constructor reads the same elements again into LevelDefinition
 * objects (GetLevel). Wave armies are resolved against armyConfig while loading, so armyConfig
 * must be built first.
 */
using System.Collections;
using System.Xml;

// The PVE levels, numbered from 1: each <level> holds its settings as attributes, its <wave army="U1,U2"/> children,
// <limitedItem itemKey="max"/> and <displayEnemy position1="unitKey"/>.
public class LevelConfiguration : Configuration
{
	private Hashtable levels = new Hashtable();

	public LevelConfiguration(string resourcePath, ArmyUnitConfiguration armyConfig) : base(resourcePath)
	{
		foreach (XmlElement element in DefParser.Children())
		{
			LevelDefinition level = new LevelDefinition();
			foreach (XmlAttribute attribute in element.Attributes)
			{
				level.LevelSetting[attribute.Name] = attribute.Value;
			}
			foreach (XmlElement child in DefParser.Children(element))
			{
				if (child.Name == "wave")
				{
					WaveDefinition wave = new WaveDefinition();
					// army="U1,U2" adds two definitions in that order; a key armyConfig lacks adds
					// null, and a repeated key adds the same definition twice.
					foreach (string key in child.GetAttribute("army").Split(','))
					{
						wave.ArmyList.Add(armyConfig.GetDefinitionByInternalKey(key));
					}
					level.WaveList.Add(wave);
				}
				else
				{
					foreach (XmlAttribute attribute in child.Attributes)
					{
						(child.Name == "limitedItem" ? level.LimitedItem : level.DisplayEnemy)[attribute.Name] = attribute.Value;
					}
				}
			}
			// Keyed by the "key" string, so GetLevel(3) looks up "3" and returns null for a level
			// not in the file.
			levels[element.GetAttribute("key")] = level;
		}
	}

	public LevelDefinition GetLevel(int level)
	{
		return (LevelDefinition)levels[level.ToString()];
	}

	public Definition GetLevelSetting(int level)
	{
		return GetDefinitionByInternalKey(level.ToString());
	}
}

using System.Collections;
using System.Xml;
using UnityEngine;

// One configuration file (XML under Resources) and its entries, looked up by key.
public class Configuration
{
	private DefinitionParser defParser;
	protected ArrayList definitions = new ArrayList();
	private Hashtable definitionMap = new Hashtable();

	public Configuration(string resourcePath)
	{
		TextAsset asset = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));
		defParser = new DefinitionParser(asset.text);
		foreach (XmlElement element in defParser.Children())
		{
			Definition def = defParser.Parse(element);
			definitions.Add(def);
			definitionMap[def.Key] = def;
		}
	}

	public DefinitionParser DefParser
	{
		get { return defParser; }
	}

	public Definition GetDefinitionByInternalKey(string key)
	{
		return (Definition)definitionMap[key];
	}

	// The 1-based level of an entry; null when the entry has no such level.
	public ObjectLevelDefinition GetSpecificLevel(string key, int level)
	{
		ArrayList levels = GetDefinitionByInternalKey(key).LevelArray;
		if (level < 1 || level > levels.Count)
		{
			return null;
		}
		return (ObjectLevelDefinition)levels[level - 1];
	}
}

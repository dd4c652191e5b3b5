using System.Collections;

// One level of an upgradable object (its attributes at that level), or a profile's record of the level owned ("-1": not owned).
public class ObjectLevelDefinition
{
	private string levelNum;
	private Hashtable attributeMap;

	public ObjectLevelDefinition(string levelNum, Hashtable attributeMap)
	{
		this.levelNum = levelNum;
		this.attributeMap = attributeMap;
	}

	public string LevelNum
	{
		get { return levelNum; }
	}

	public string GetAttributeValue(string name)
	{
		return (string)attributeMap[name];
	}

	public bool HasAttribute(string name)
	{
		return attributeMap.ContainsKey(name);
	}
}

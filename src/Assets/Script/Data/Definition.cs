using System.Collections;

// One configuration entry (an XML element) or a popup's description built in code: its key, id, attributes,
// its named child entries and, for upgradable objects, one ObjectLevelDefinition per level.
public class Definition
{
	private int id;
	private string key;
	private Hashtable attributeMap = new Hashtable();
	private Hashtable childObjectMap = new Hashtable();
	private ArrayList levelArray = new ArrayList();

	public Definition(string key)
	{
		this.key = key;
		int.TryParse(key, out id);
	}

	public int Id
	{
		get { return id; }
		set { id = value; }
	}

	public string Key
	{
		get { return key; }
	}

	public Hashtable AttributeMap
	{
		get { return attributeMap; }
		set { attributeMap = value; }
	}

	public Hashtable ChildObjectMap
	{
		get { return childObjectMap; }
	}

	public ArrayList LevelArray
	{
		get { return levelArray; }
	}

	public string GetAttributeValue(string name)
	{
		object value = attributeMap[name];
		return value == null ? null : value.ToString();
	}
}

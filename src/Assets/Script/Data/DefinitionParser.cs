using System.Collections.Generic;
using System.Xml;

// Reads a configuration's XML: the root's child elements are its entries. An entry's attributes become the Definition's
// attributes ("key", and "id" when given), its <level> children its levels in order, its other children named child entries.
public class DefinitionParser
{
	private XmlElement root;

	public DefinitionParser(string xml)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		root = document.DocumentElement;
	}

	public int GetTotalChildren()
	{
		return Children(root).Count;
	}

	public List<XmlElement> Children()
	{
		return Children(root);
	}

	public List<XmlElement> Children(XmlElement parent)
	{
		List<XmlElement> children = new List<XmlElement>();
		foreach (XmlNode node in parent.ChildNodes)
		{
			if (node is XmlElement)
			{
				children.Add((XmlElement)node);
			}
		}
		return children;
	}

	public Definition Parse(XmlElement element)
	{
		Definition def = new Definition(element.GetAttribute("key"));
		foreach (XmlAttribute attribute in element.Attributes)
		{
			def.AttributeMap[attribute.Name] = attribute.Value;
		}
		if (element.HasAttribute("id"))
		{
			def.Id = int.Parse(element.GetAttribute("id"));
		}
		foreach (XmlElement child in Children(element))
		{
			if (child.Name == "level")
			{
				def.LevelArray.Add(new ObjectLevelDefinition((def.LevelArray.Count + 1).ToString(), Parse(child).AttributeMap));
			}
			else
			{
				def.ChildObjectMap[child.Name] = Parse(child);
			}
		}
		return def;
	}
}

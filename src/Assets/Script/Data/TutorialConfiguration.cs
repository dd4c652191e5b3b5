using System.Collections;

// The tutorial steps, in order; each names its tutorialType (a TutorialType name) and section.
public class TutorialConfiguration : Configuration
{
	public TutorialConfiguration(string resourcePath) : base(resourcePath)
	{
	}

	public ArrayList GetTutorialListBySection(TutorialType tutorialType, string section)
	{
		ArrayList list = new ArrayList();
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue("tutorialType") == tutorialType.ToString() && def.GetAttributeValue("section") == section)
			{
				list.Add(def);
			}
		}
		return list;
	}
}

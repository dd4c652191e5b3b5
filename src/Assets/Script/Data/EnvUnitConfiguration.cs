using System.Collections;

// The portals (PortalA at home, U01 the PVE enemy's) and the environment units spawned beside the home portal (EnvUnitList).
public class EnvUnitConfiguration : ArmyUnitConfiguration
{
	private ArrayList envUnitList = new ArrayList();

	public EnvUnitConfiguration(string resourcePath) : base(resourcePath)
	{
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue("unitType") == "EnvUnit")
			{
				envUnitList.Add(def);
			}
		}
	}

	public ArrayList EnvUnitList
	{
		get { return envUnitList; }
	}
}

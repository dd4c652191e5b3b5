using System.Collections;

// One enemy wave: the army-unit definitions it spawns, in order.
public class WaveDefinition
{
	private ArrayList armyList = new ArrayList();

	public ArrayList ArmyList
	{
		get { return armyList; }
	}
}

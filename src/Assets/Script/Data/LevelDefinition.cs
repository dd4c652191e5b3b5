using System.Collections;
using System.Collections.Generic;

// A PVE battle level: its waves, drop settings, item drop limits and the enemies shown before the battle.
public class LevelDefinition
{
	private ArrayList waveList = new ArrayList();
	private Dictionary<string, string> levelSetting = new Dictionary<string, string>();
	private Dictionary<string, string> displayEnemy = new Dictionary<string, string>();
	private Dictionary<string, string> limitedItem = new Dictionary<string, string>();

	public ArrayList WaveList
	{
		get { return waveList; }
	}

	public Dictionary<string, string> LevelSetting
	{
		get { return levelSetting; }
	}

	public Dictionary<string, string> DisplayEnemy
	{
		get { return displayEnemy; }
	}

	public Dictionary<string, string> LimitedItem
	{
		get { return limitedItem; }
	}
}

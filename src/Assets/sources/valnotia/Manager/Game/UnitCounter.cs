using UnityEngine;
using System.Collections.Generic;

public class UnitCounter
{
	private string[] heroKeys;
	private Dictionary<string, Character> playerSpawnList = new Dictionary<string, Character>();
	private Dictionary<string, Character> enemySpawnList = new Dictionary<string, Character>();

	public UnitCounter(string[] heroKeys)
	{
		this.heroKeys = heroKeys;
	}

	public Dictionary<string, Character> PlayerSpawnList
	{
		get { return playerSpawnList; }
	}

	public Dictionary<string, Character> EnemySpawnList
	{
		get { return enemySpawnList; }
	}

	public int PlayerSummonCount { get; set; }

	public int EnemySummonCount { get; set; }

	public void AddSummonCounter(Character character)
	{
		throw new System.NotImplementedException();
	}

	public void ReduceSummonCounter(Character character)
	{
		throw new System.NotImplementedException();
	}

	public bool IsValidSpwan(string key)
	{
		throw new System.NotImplementedException();
	}
}

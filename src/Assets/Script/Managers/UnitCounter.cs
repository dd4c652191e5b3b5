using UnityEngine;
using System.Collections.Generic;

// The units on the field of each side by spawn name, and the running count of spawns of each side (spawn names, z order).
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

	/// <summary>
	/// The indexer replaces any unit already under the same spawn name. The count still rises, so
	/// it counts spawns, not units on the field.
	/// </summary>
	public void AddSummonCounter(Character character)
	{
		if (character.UnitOwner == UnitOwner.Player)
		{
			playerSpawnList[character.SummonName] = character;
			PlayerSummonCount++;
		}
		else
		{
			enemySpawnList[character.SummonName] = character;
			EnemySummonCount++;
		}
	}

	/// <summary>
	/// A name not in the list is a no-op. The summon counts are never lowered, because they number
	/// spawns.
	/// </summary>
	public void ReduceSummonCounter(Character character)
	{
		if (character.UnitOwner == UnitOwner.Player)
		{
			playerSpawnList.Remove(character.SummonName);
		}
		else
		{
			enemySpawnList.Remove(character.SummonName);
		}
	}

	// An auto-hero may be summoned only while it is not on the field; any other unit at any time.
	public bool IsValidSpwan(string key)
	{
		// A key that is not one of the hero keys may be summoned without limit.
		if (System.Array.IndexOf(heroKeys, key) < 0)
		{
			return true;
		}
		foreach (Character character in playerSpawnList.Values)
		{
			if (character.SummonKey == key)
			{
				return false;
			}
		}
		return true;
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player's (or the PVP enemy's) hero.
public class Hero : Character
{
	private Dictionary<string, ObjectLevelDefinition> specialAttacks;

	// The equipped special attacks: key -> its level (damage per hit).
	public Dictionary<string, ObjectLevelDefinition> SpecialAttacks
	{
		get { return specialAttacks; }
		set { specialAttacks = value; }
	}

	public string HeroKey { get; set; }

	public Vector3 TargetPos { get; set; }

	public bool SyncPosition { get; set; }

	public float LifeRegenRate { get; set; }

	public void HandleRequestSpecialAttack(byte eventCode, Hashtable evData)
	{
		throw new System.NotImplementedException();
	}
}

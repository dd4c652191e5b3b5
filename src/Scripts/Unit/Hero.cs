using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player's (or the PVP enemy's) hero; it regains life over time (auto-heroes are set not to).
public class Hero : Character
{
	public float lifeRegenRate;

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

	// Life per second.
	public float LifeRegenRate
	{
		get { return lifeRegenRate; }
		set { lifeRegenRate = value; }
	}

	protected override void Update()
	{
		base.Update();
		if (Hp > 0f && Hp < MaxHp)
		{
			Hp = Mathf.Min(MaxHp, Hp + lifeRegenRate * Time.deltaTime);
		}
	}

	public void HandleRequestSpecialAttack(byte eventCode, Hashtable evData)
	{
		throw new System.NotImplementedException();
	}
}

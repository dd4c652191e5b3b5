using UnityEngine;
using System.Collections.Generic;

// A fighting unit; its stats and drops come from its configuration (IConfiguration.SetupConfig).
public class Character : Unit
{
	public enum Direction
	{
		Left, Right, None
	}

	public delegate void DealDamageDelegate();

	public event UnitEventHandler beforeDeadEvent;
	public event UnitEventHandler unitDeadEvent;
	public event UnitEventHandler unitDestroyEvent;
	public DealDamageDelegate dealDamageDelegate;
	public bool isMainUnit;

	private float attackDamage;
	private float moveSpeed;
	private Dictionary<string, Dictionary<string, string>> basicItemDict;
	private Dictionary<string, float> itemList;

	public float AttackDamage
	{
		get { return attackDamage; }
		set { attackDamage = value; }
	}

	public float MoveSpeed
	{
		get { return moveSpeed; }
		set { moveSpeed = value; }
	}

	// Basic drops (Coins, Gems, MP): item key -> "prob" and "quantity".
	public Dictionary<string, Dictionary<string, string>> BasicItemDict
	{
		get { return basicItemDict; }
		set { basicItemDict = value; }
	}

	// Item drops: item key -> probability (1 or more: always dropped).
	public Dictionary<string, float> ItemList
	{
		get { return itemList; }
		set { itemList = value; }
	}

	public string SummonKey { get; set; }

	public string SummonName { get; set; }

	public UnitType UnitType { get; set; }

	public UnitOwner UnitOwner { get; set; }

	public GamePlayMode GameMode { get; set; }

	public bool InverseDirection { get; set; }

	public Direction MoveDirection { get; set; }

	public PlayMakerFSM Fsm
	{
		get { throw new System.NotImplementedException(); }
	}

	public void TriggerFreezeUnit(bool freeze)
	{
		throw new System.NotImplementedException();
	}
}

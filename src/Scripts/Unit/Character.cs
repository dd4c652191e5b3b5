using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A fighting unit; its stats and drops come from its configuration (IConfiguration.SetupConfig). Its PlayMakerFSM runs its
// behaviour; the unit itself moves its root along MoveDirection at MoveSpeed. When its life runs out it raises
// beforeDeadEvent (a handler may revive it by giving life back), then unitDeadEvent, its state machine hears GO_TO_HELL,
// and deathDuration seconds later unitDestroyEvent, and its root is destroyed.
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
	public float deathDuration = 1f;

	private Direction moveDirection = Direction.None;
	private bool frozen;
	private bool dead;
	private EnvManager envManager;

	public float AttackDamage { get; set; }

	public float MoveSpeed { get; set; }

	// Basic drops (Coins, Gems, MP): item key -> "prob" and "quantity".
	public Dictionary<string, Dictionary<string, string>> BasicItemDict { get; set; }

	// Item drops: item key -> probability (1 or more: always dropped).
	public Dictionary<string, float> ItemList { get; set; }

	public string SummonKey { get; set; }

	public string SummonName { get; set; }

	public UnitType UnitType { get; set; }

	public UnitOwner UnitOwner { get; set; }

	public GamePlayMode GameMode { get; set; }

	// On the mirrored (PVP enemy) side: its left and right are the world's right and left.
	public bool InverseDirection { get; set; }

	public Direction MoveDirection
	{
		get { return moveDirection; }
		set { moveDirection = value; }
	}

	public PlayMakerFSM Fsm
	{
		get { return GetComponent<PlayMakerFSM>(); }
	}

	// Stops (or resumes) the unit: its state machine, its animations and its moving.
	public void TriggerFreezeUnit(bool freeze)
	{
		frozen = freeze;
		Fsm.enabled = !freeze;
		foreach (Animation a in GetComponentsInChildren<Animation>())
		{
			a.enabled = !freeze;
		}
		foreach (exSpriteAnimation a in GetComponentsInChildren<exSpriteAnimation>())
		{
			a.enabled = !freeze;
		}
	}

	public override void DealDamage(float damage)
	{
		if (dead)
		{
			return;
		}
		base.DealDamage(damage);
		if (dealDamageDelegate != null)
		{
			dealDamageDelegate();
		}
		if (Hp <= 0f)
		{
			Die();
		}
	}

	// Pushed back towards its own side; portals stand.
	protected override void KnockBack(float distance)
	{
		if (UnitType != UnitType.Base)
		{
			transform.parent.position += new Vector3(UnitOwner == UnitOwner.Player ? -distance : distance, 0, 0);
		}
	}

	private void Start()
	{
		GameObject core = GameObject.Find("GameCore");
		if (core != null)
		{
			envManager = core.GetComponent<EnvManager>();
		}
	}

	// Moves along MoveDirection, inside the map.
	protected virtual void Update()
	{
		if (dead || frozen || moveDirection == Direction.None)
		{
			return;
		}
		float step = MoveSpeed * Time.deltaTime;
		if ((moveDirection == Direction.Left) != InverseDirection)
		{
			step = -step;
		}
		transform.parent.position += new Vector3(step, 0, 0);
		if (envManager != null)
		{
			envManager.BoundInMap(transform.parent.gameObject);
		}
	}

	private void Die()
	{
		if (beforeDeadEvent != null)
		{
			beforeDeadEvent(this);
		}
		if (Hp > 0f)
		{
			return;
		}
		dead = true;
		if (unitDeadEvent != null)
		{
			unitDeadEvent(this);
		}
		Fsm.SendEvent("GO_TO_HELL");
		StartCoroutine(Remove());
	}

	private IEnumerator Remove()
	{
		yield return new WaitForSeconds(deathDuration);
		if (unitDestroyEvent != null)
		{
			unitDestroyEvent(this);
		}
		Destroy(transform.parent.gameObject);
	}
}

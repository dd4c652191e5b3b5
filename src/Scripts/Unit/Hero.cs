using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player's (or the PVP enemy's) hero; it regains life over time (auto-heroes are set not to).
public class Hero : Character
{
	public float lifeRegenRate;

	private bool syncPosition = true;

	// The equipped special attacks: key -> its level (damage per hit).
	public Dictionary<string, ObjectLevelDefinition> SpecialAttacks { get; set; }

	public string HeroKey { get; set; }

	public Vector3 TargetPos { get; set; }

	// Off: the PVP host's data sync leaves this hero's place alone (the client's own hero).
	public bool SyncPosition
	{
		get { return syncPosition; }
		set { syncPosition = value; }
	}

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

	// Its state machine gets the key of the equipped special attack of that index as the event.
	public void UseSpecialAttack(int spIndex)
	{
		Fsm.SendEvent(new List<string>(SpecialAttacks.Keys)[spIndex]);
	}

	// The other PVP peer's hero used a special attack (this is the PVP enemy hero): its state machine gets the key of the
	// equipped special attack of that index as the event; the host answers the client, whose own hero then uses it.
	public void HandleRequestSpecialAttack(byte eventCode, Hashtable evData)
	{
		if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.SpecialAttack, evData))
		{
			return;
		}
		UseSpecialAttack((int)evData[(int)ParamKeySPAttack.SPIndex]);
		Manager.ResponseManager.SendResponseSpecialAttack(evData);
	}

	// On the PVP host, the client's hero: it moves as the client asked, and the host answers.
	public void HandleRequestHeroMove(byte eventCode, Hashtable evData)
	{
		if (Manager.RequestManager.CheckCustomRequestCode(CustomRequest.HeroMove, evData))
		{
			MoveDirection = (Direction)(int)evData[(int)ParamKeyHeroMove.Direction];
			Manager.ResponseManager.SendResponseHeroMove(evData);
		}
	}

	// On the PVP client, its own hero: the host's answers to its special attack and move requests.
	public void HandleResponse(byte eventCode, Hashtable evData)
	{
		if (Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.SpecialAttack, evData))
		{
			UseSpecialAttack((int)evData[(int)ParamKeySPAttack.SPIndex]);
		}
		else if (Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.HeroMove, evData))
		{
			MoveDirection = (Direction)(int)evData[(int)ParamKeyHeroMove.Direction];
		}
	}
}

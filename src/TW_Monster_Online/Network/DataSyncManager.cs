using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The PVP host's side of the battle state (enabled on the host only): every SYNC_INTERVAL seconds, and for each unit that
// dies, it sends the client a DataSync request whose ParamKeyDataSync.GameData is
// { unit owner (as the host sees it) : { summon name : float[] { life, x of the unit's root } } }.
// It also runs down the client's summon cooldowns, which the host keeps (EnemyProfile.CoolDownTimer).
public class DataSyncManager : MonoBehaviour
{
	private const float SYNC_INTERVAL = 1f;

	private float timeToSync;

	private void Update()
	{
		List<float> coolDownTimer = Manager.UserProfileManager.EnemyProfile.CoolDownTimer;
		for (int i = 0; i < coolDownTimer.Count; i++)
		{
			if (coolDownTimer[i] > 0f)
			{
				coolDownTimer[i] -= Time.deltaTime;
			}
		}

		timeToSync -= Time.deltaTime;
		if (timeToSync > 0f)
		{
			return;
		}
		timeToSync = SYNC_INTERVAL;

		UnitCounter unitCounter = GetComponent<UnitManager>().UnitCounter;
		Hashtable gameData = new Hashtable();
		gameData[UnitOwner.Player] = UnitsData(unitCounter.PlayerSpawnList.Values);
		gameData[UnitOwner.Enemy] = UnitsData(unitCounter.EnemySpawnList.Values);
		Send(gameData);
	}

	public void SyncSingleUnit(UnitOwner owner, Character character)
	{
		Hashtable gameData = new Hashtable();
		gameData[owner] = UnitsData(new Character[] { character });
		Send(gameData);
	}

	private static Hashtable UnitsData(IEnumerable<Character> characters)
	{
		Hashtable units = new Hashtable();
		foreach (Character character in characters)
		{
			units[character.SummonName] = new float[] { character.Hp, character.transform.parent.position.x };
		}
		return units;
	}

	private static void Send(Hashtable gameData)
	{
		Hashtable evData = new Hashtable();
		evData[ParamKeyDataSync.GameData] = gameData;
		Manager.RequestManager.SendRequestDataSync(evData);
	}
}

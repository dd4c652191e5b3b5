using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The PVP client's side of the battle state: applies the host's DataSync requests (see DataSyncManager) to the units of
// the mirrored field (the host's player is the enemy here): their place, their life, and death where the host's unit died.
// A hero whose SyncPosition is off keeps its own place.
public class DataSyncManagerClient : MonoBehaviour
{
	private void Awake()
	{
		Manager.PhotonNetworkManager.CustomEventHandler += HandleRequestDataSync;
	}

	private void OnDestroy()
	{
		Manager.PhotonNetworkManager.CustomEventHandler -= HandleRequestDataSync;
	}

	private void HandleRequestDataSync(byte eventCode, Hashtable evData)
	{
		if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.DataSync, evData))
		{
			return;
		}

		UnitCounter unitCounter = GetComponent<UnitManager>().UnitCounter;
		EnvManager envManager = GetComponent<EnvManager>();
		foreach (DictionaryEntry side in (Hashtable)evData[(int)ParamKeyDataSync.GameData])
		{
			UnitOwner hostOwner = (UnitOwner)(int)side.Key;
			Dictionary<string, Character> spawnList = hostOwner == UnitOwner.Player ? unitCounter.EnemySpawnList : unitCounter.PlayerSpawnList;
			foreach (DictionaryEntry unit in (Hashtable)side.Value)
			{
				Character character;
				if (!spawnList.TryGetValue((string)unit.Key, out character))
				{
					continue;
				}

				float[] data = (float[])unit.Value;
				Hero hero = character as Hero;
				if (hero == null || hero.SyncPosition)
				{
					Vector3 position = character.transform.parent.position;
					position.x = data[1];
					character.transform.parent.position = envManager.ConvertPositionToOtherSide(hostOwner, position);
				}

				if (data[0] > 0f)
				{
					character.Hp = data[0];
				}
				else if (character.Hp > 0f)
				{
					character.DealDamage(character.Hp);
				}
			}
		}
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Spawns the current level's enemy waves through the UnitManager on GameCore: each wave waveDelay seconds after the
// previous one is gone; the last wave is announced by criticalWaveHandler. Disabled, it spawns nothing.
public class WaveResolver : MonoBehaviour
{
	public float waveDelay = 3f;

	public event CriticalWaveEvent criticalWaveHandler;

	private UnitManager unitManager;
	private ArrayList waves;
	private int nextWave;
	private float timer;
	private List<Character> waveUnits = new List<Character>();

	// Every wave has been spawned.
	public bool IsFinishWave
	{
		// This is false before Start has loaded the waves.
		get { return waves != null && nextWave >= waves.Count; }
	}

	private void Start()
	{
		unitManager = GetComponent<UnitManager>();
		waves = Manager.LevelConfig.GetLevel(LevelManager.CurrentLevel).WaveList;
		// The first wave also waits one waveDelay.
		timer = waveDelay;
	}

	private void Update()
	{
		// The countdown runs only while no unit of the last wave is alive. The delay therefore
		// starts when that wave is gone, not when it spawned.
		if (waveUnits.Count > 0 || IsFinishWave)
		{
			return;
		}
		timer -= Time.deltaTime;
		if (timer > 0f)
		{
			return;
		}
		timer = waveDelay;
		// The handler fires before the last wave's units spawn.
		if (nextWave == waves.Count - 1 && criticalWaveHandler != null)
		{
			criticalWaveHandler();
		}
		foreach (Definition unitDef in ((WaveDefinition)waves[nextWave]).ArmyList)
		{
			GameObject spawned = unitManager.UnitSpawn(unitDef, unitManager.GetNextSpawnPosition(unitDef, UnitOwner.Enemy), UnitOwner.Enemy);
			// Each unit stays counted until UnitDead reports it. Until then the next wave waits.
			waveUnits.Add(spawned.GetComponentInChildren<Character>());
		}
		nextWave++;
	}

	public void UnitDead(object sender)
	{
		waveUnits.Remove((Character)sender);
	}
}

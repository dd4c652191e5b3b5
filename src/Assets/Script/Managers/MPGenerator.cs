using UnityEngine;

// The MP that summoning costs: the player's grows by mpPerSecond while TriggerTimer is on (off in the tutorial until
// its MP step); outside PVE the enemy profile's MP grows alike. RequireMP is the MP the generator's next level asks.
public class MPGenerator : MonoBehaviour
{
	public float startMP;
	public float mpPerSecond = 2f;
	public bool triggerTimer = true;

	/// <summary>
	/// Static, so it outlives this component; each Awake resets it to startMP.
	/// </summary>
	public static float PlayerMP { get; set; }

	public double RequireMP { get; set; }

	public bool TriggerTimer
	{
		get { return triggerTimer; }
		set { triggerTimer = value; }
	}

	private void Awake()
	{
		PlayerMP = startMP;
	}

	private void Update()
	{
		if (!triggerTimer)
		{
			return;
		}
		// Per-frame share of the rate: 2 per second at 60 fps is about 0.033 a frame. With
		// Time.timeScale 0, deltaTime is 0 and nothing accrues.
		float gain = mpPerSecond * Time.deltaTime;
		PlayerMP += gain;
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode != GamePlayMode.PVE)
		{
			PVPProfile enemyProfile = Manager.UserProfileManager.EnemyProfile;
			MPData mpData = enemyProfile.MpData;
			mpData.CurrentMP += gain;
			enemyProfile.MpData = mpData;
		}
	}
}

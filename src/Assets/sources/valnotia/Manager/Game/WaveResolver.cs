using UnityEngine;

public class WaveResolver : MonoBehaviour
{
	public event CriticalWaveEvent criticalWaveHandler;

	public bool IsFinishWave
	{
		get { throw new System.NotImplementedException(); }
	}

	public void UnitDead(object sender)
	{
		throw new System.NotImplementedException();
	}
}

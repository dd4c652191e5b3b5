using UnityEngine;

// The stage's progress: the share of the level's wave enemies killed, shown by the filled sprite under it.
public class ProgressBar : MonoBehaviour
{
	private UIFilledSprite bar;
	private int total;
	private int killed;

	private void Start()
	{
		bar = GetComponentInChildren<UIFilledSprite>();
		foreach (WaveDefinition wave in Manager.LevelConfig.GetLevel(LevelManager.CurrentLevel).WaveList)
		{
			total += wave.ArmyList.Count;
		}
		bar.fillAmount = 0f;
	}

	public void UnitDead(object sender)
	{
		killed++;
		bar.fillAmount = Mathf.Min(1f, (float)killed / total);
	}
}

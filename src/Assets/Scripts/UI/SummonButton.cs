using UnityEngine;
using HutongGames.PlayMaker.Actions;

public class SummonButton : MonoBehaviour
{
	public delegate void SummonHandler(GameObject summoned);

	public SummonControl summonControl;
	public SummonHandler summonHandler;
	public int summonIndex;
	public int coolDownTimerIndex;
	public float coolDownTime;

	public UIFilledButton FilledButton { get; set; }

	public int SummonIndex
	{
		get { return summonIndex; }
	}

	public void SetupButton(Definition def)
	{
		throw new System.NotImplementedException();
	}

	public void EmptyButton()
	{
		throw new System.NotImplementedException();
	}

	public void LockButton()
	{
		throw new System.NotImplementedException();
	}

	public void DisableButton(bool disable)
	{
		throw new System.NotImplementedException();
	}
}

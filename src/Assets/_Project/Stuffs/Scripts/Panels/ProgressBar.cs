using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	public void UnitDead(object sender)
	{
		throw new System.NotImplementedException();
	}
}

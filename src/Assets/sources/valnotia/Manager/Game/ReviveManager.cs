using UnityEngine;

public class ReviveManager : MonoBehaviour
{
	public void StartReviveProcess(object sender)
	{
		throw new System.NotImplementedException();
	}
}

using UnityEngine;

public class GameTimer : MonoBehaviour
{
	public float TimeLimit { get; set; }

	public float GetTimeBaseOnSecond()
	{
		throw new System.NotImplementedException();
	}
}

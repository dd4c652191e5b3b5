using UnityEngine;

// The match clock (PVP): seconds played, up to the time limit; disabled, it stops.
public class GameTimer : MonoBehaviour
{
	[SerializeField]
	private float timeLimit = 180f;

	private float elapsed;

	public float TimeLimit
	{
		get { return timeLimit; }
	}

	public float GetTimeBaseOnSecond()
	{
		return elapsed;
	}

	private void Update()
	{
		elapsed = Mathf.Min(elapsed + Time.deltaTime, timeLimit);
	}
}

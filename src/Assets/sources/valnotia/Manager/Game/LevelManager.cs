using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public static int CurrentLevel { get; set; }

	public PlayerWinLose playerWinLose;

	public bool PendingStartGame { get; set; }

	public void ProcessGameEnd(PlayerWinLose winLose)
	{
		throw new System.NotImplementedException();
	}
}

/// <summary>
/// Game results: Normal is pinned to 0, then Win is 1, Draw is 2 and Lose is 3.
/// </summary>
public enum PlayerWinLose{
	Normal = 0, Win, Draw, Lose
}

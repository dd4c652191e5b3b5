/// <summary>
/// Start states: Normal is 0 and the default, then WaitingSetup is 1 and WaitingStartGame is 2.
/// </summary>
public enum StartGameState
{
	Normal,WaitingSetup,WaitingStartGame
}

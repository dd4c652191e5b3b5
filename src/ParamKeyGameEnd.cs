/// <summary>
/// Game end parameter keys, fixed as PlayerWinLose 0 and PVPAwardPoint 1.
/// </summary>
public enum ParamKeyGameEnd{
	PlayerWinLose = 0,
	PVPAwardPoint = 1
}

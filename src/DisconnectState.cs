/// <summary>
/// Who disconnected: None (0, the default), then Player, then Opponent.
/// </summary>
public enum DisconnectState
{
	None,Player,Opponent
}

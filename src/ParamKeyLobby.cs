/// <summary>
/// Lobby parameter keys, pinned explicitly to the values 0 through 4.
/// </summary>
public enum ParamKeyLobby{
	ReturnBool = 0,
	InLobby = 1,
	StartGameState = 2,
	PVPProfile = 3,
	RejectPVPAlert = 4
}

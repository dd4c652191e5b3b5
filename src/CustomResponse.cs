/// <summary>
/// Response codes stored in one byte each and numbered one after another, from ClientReady at 150
/// to Retry at 162.
/// </summary>
public enum CustomResponse : byte{
	ClientReady = 150,
	StartSetup = 151,
	StartGame = 152,
	DataSync = 153,
	HeroMove = 154,
	SummonUnit = 155,
	SpecialAttack = 156,
	UseItem = 157,
	UpgradeMP = 158,
	PVPProfile = 159,
	StartGameReady = 160,
	GameEnd = 161,
    Retry = 162
}

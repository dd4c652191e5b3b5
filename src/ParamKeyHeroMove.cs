/*
 * Hero move parameter keys with fixed values: Direction is 0 and Position is 1.
 */
using ExitGames.Client.Photon;

public enum ParamKeyHeroMove{
	Direction = 0,
	Position = 1
}

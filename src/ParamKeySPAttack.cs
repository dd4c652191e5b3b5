/*
 * SPIndex is pinned at 0, so Position is implicitly 1.
 */
using ExitGames.Client.Photon;

public enum ParamKeySPAttack
{
	SPIndex = 0,
	Position
}

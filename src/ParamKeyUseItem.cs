/*
 * Use-item parameter keys: ValidToUse is 0 and ItemKey is 1.
 */
using ExitGames.Client.Photon;

public enum ParamKeyUseItem{
	ValidToUse = 0,
	ItemKey = 1
}

/*
 * Summon parameter keys, fixed from AllowSummon at 0 to MPData at 5.
 */
using ExitGames.Client.Photon;

public enum ParamKeySummonEvent{
	AllowSummon = 0,
	UnitOwner = 1,
	SummonIndex = 2,
	CoolDownTimerIndex = 3,
	SummonPosition = 4,
	MPData = 5
}

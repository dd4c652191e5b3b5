/*
 * Game event kinds, GameStart 0 through PlayerPressItem 4, which are passed to ItemEventHandler.
 */
using UnityEngine;

public enum GameEventType{
	GameStart, HeroSummon, UnitSummon,UnitDead,PlayerPressItem
}

/*
 * Popup kinds, from None at 0, which is the default, through Reward at 17.
 */
using UnityEngine;

public enum PopupType{
	None,
	Massage,
	Upgrade,
	Shop,
	Tutorial,
	Lobby,
	Revive,
	Result,
	Option,
	Dungeon,
	Pause,
	Transfer,
	Unlock,
	Loading,
	Language,
	Banner,
    DailyReward,
    Reward
}

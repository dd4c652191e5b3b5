/*
 * Scene identifiers numbered in declaration order, from Title 0 through SelectLevel 14.
 */
using UnityEngine;

public enum Scene{
	Title, MapSelection, UserProfile, UpgradeMenu, SelectionMenu, PlayGame, Loading,
	Tutorial,OP_Hero1,OP_Hero2,OP_Hero3, Lobby, Ending, Option,
	SelectLevel
}

/*
 * Selection tabs, numbered Skill 0, Ally 1, Item 2 and PVPItem 3.
 */
using UnityEngine;

public enum SelectionTab{
	Skill,Ally,Item,PVPItem
}

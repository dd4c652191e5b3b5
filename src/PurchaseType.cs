/*
 * Purchase kinds, numbered from Hero 0 through Support 6.
 */
using UnityEngine;

public enum PurchaseType{
	Hero,Base,AutoHero,Unit,SpecialSkill,Item,Support
}

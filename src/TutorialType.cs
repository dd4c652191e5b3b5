/*
 * Tutorial kinds, numbered Upgrade 0, Select 1 and InGame 2.
 */
using UnityEngine;

public enum TutorialType{
	Upgrade, Select, InGame
}

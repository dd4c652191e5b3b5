/*
 * Log categories: Default 0, InGame 1 and Battle 2, with Default as the zero value.
 */
using UnityEngine;

public enum LogLevel
{
	Default, InGame, Battle
}

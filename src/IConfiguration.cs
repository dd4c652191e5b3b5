/*
 * Contract for setting up a Character from a Definition, with an overload that also takes an int
 * level.
 */
using UnityEngine;
using PlayerPrefsEx;
using System.Xml.Serialization;

public interface IConfiguration
{
    Character SetupConfig(Definition unitDef, Character paramChar);
    Character SetupConfig(Definition unitDef, Character paramChar, int level);
}

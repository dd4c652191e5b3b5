/*
 * Supported languages, with English pinned to 0 and the rest counting up to German at 6.
 */
using UnityEngine;

public enum GameLanguage{
	English = 0, Japanese, zh_Hant, zh_Hans, Korean, French, German
}

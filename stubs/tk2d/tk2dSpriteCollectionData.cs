// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection, its sprites known by name (id = index).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];
}

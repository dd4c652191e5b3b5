// Stand-in for 2D Toolkit's tk2dSprite: a sprite shown from a sprite collection by its id, with its tint colour.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
	public Color color = Color.white;
	[SerializeField]
	tk2dSpriteCollectionData collection;
	[SerializeField]
	int spriteId;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
	}

	// The sprite's id in the current collection; as in 2D Toolkit, 0 (the first sprite) when it holds no sprite of that name.
	public int GetSpriteIdByName(string name)
	{
		return Math.Max(0, Array.IndexOf(collection.spriteNames, name));
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}

	public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return collection == spriteCollection;
	}

	// Rebuilds the sprite's mesh in 2D Toolkit; there is no mesh here.
	public void ForceBuild()
	{
	}
}

// Stand-in for ex2D's exSpriteAnimState: the state of a sprite clip (name, length, wrapMode, time growing past the length).
using UnityEngine;

public class exSpriteAnimState : AnimationState
{
	internal exSpriteAnimState(AnimationClip clip) : base(clip)
	{
	}
}

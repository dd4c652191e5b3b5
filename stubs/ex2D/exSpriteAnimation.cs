// Stand-in for ex2D's exSpriteAnimation: plays one of its sprite clips at a time, the playing clip's time advancing with
// the frames (past its length) and calling the clip's events as a legacy animation does. In prefab data the clips are
// written as UnityEngine.AnimationClip: animations=walk:0.5:Loop;die:0.8:ClampForever defaultAnimation=walk:0.5:Loop.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	public AnimationClip defaultAnimation;
	public AnimationClip[] animations = new AnimationClip[0];
	List<exSpriteAnimState> states;
	exSpriteAnimState playing;

	public exSpriteAnimState GetAnimation(string name)
	{
		if (states == null) {
			states = new List<exSpriteAnimState>();
			foreach (AnimationClip clip in animations) states.Add(new exSpriteAnimState(clip));
			if (defaultAnimation != null && GetAnimation(defaultAnimation.name) == null) states.Add(new exSpriteAnimState(defaultAnimation));
		}
		foreach (exSpriteAnimState state in states) {
			if (state.name == name) return state;
		}
		return null;
	}

	public void Play(string name)
	{
		playing = GetAnimation(name);
		if (playing != null) playing.time = 0;
	}

	public bool IsPlaying(string name)
	{
		return playing != null && playing.name == name;
	}

	public void Stop()
	{
		playing = null;
	}

	void Update()
	{
		if (playing != null) playing.Advance(gameObject, Time.deltaTime);
	}
}

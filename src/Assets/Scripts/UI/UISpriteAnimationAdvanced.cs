using UnityEngine;

public class UISpriteAnimationAdvanced : MonoBehaviour
{
	public enum AnimationMode
	{
		PingPong
	}

	public AnimationMode mode;
	public bool loop;
}

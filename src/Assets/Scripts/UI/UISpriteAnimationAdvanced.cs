using UnityEngine;

// A sprite animation of its UISprite: the frames namePrefix01 .. namePrefixNN (frameCount of them) at framesPerSecond,
// back and forth (PingPong); without loop it stops after one run.
public class UISpriteAnimationAdvanced : MonoBehaviour
{
	public enum AnimationMode
	{
		PingPong
	}

	public AnimationMode mode;
	public bool loop;
	public string namePrefix = "tap";
	public int frameCount = 2;
	public float framesPerSecond = 4f;

	private float time;

	private void OnEnable()
	{
		time = 0f;
	}

	private void Update()
	{
		time += Time.deltaTime;
		int run = 2 * frameCount - 2;
		int frame = (int)(time * framesPerSecond);
		if (!loop && frame >= run)
		{
			enabled = false;
			return;
		}
		frame %= run;
		GetComponent<UISprite>().spriteName = namePrefix + (frame < frameCount ? frame + 1 : run - frame + 1).ToString("00");
	}
}

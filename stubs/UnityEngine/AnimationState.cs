// Stand-in for UnityEngine.AnimationState: a clip's playing state; its time keeps growing past the length.
namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1;
		public WrapMode wrapMode;

		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
			wrapMode = clip.wrapMode;
		}

		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }

		internal void Advance(GameObject target, float deltaTime)
		{
			float before = time;
			time += deltaTime * speed;
			foreach (AnimationEvent e in clip.events) {
				// Only the int parameter is sent; Unity passes float, string or object ones too,
				// by the receiver's parameter type.
				if (Crossed(before, time, e.time)) target.SendMessage(e.functionName, e.hasParameter ? (object)e.intParameter : null, SendMessageOptions.DontRequireReceiver);
			}
		}

		bool Crossed(float before, float after, float at)
		{
			if (wrapMode != WrapMode.Loop || length <= 0) return before < at && after >= at;
			float loops = (float)System.Math.Floor(before / length);
			for (float start = loops * length; start < after; start += length) {
				float t = start + at;
				if (before < t && after >= t) return true;
			}
			return false;
		}
	}
}

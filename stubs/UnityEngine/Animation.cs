// Stand-in for UnityEngine.Animation (legacy): plays named clips, advancing their states each frame and calling their events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		[SerializeField]
		AnimationClip[] animations = new AnimationClip[0];
		List<AnimationState> states;

		List<AnimationState> States
		{
			get
			{
				if (states == null) {
					states = new List<AnimationState>();
					foreach (AnimationClip c in animations) states.Add(new AnimationState(c));
					if (clip != null && this[clip.name] == null) states.Add(new AnimationState(clip));
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States) {
					if (s.name == name) return s;
				}
				return null;
			}
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animationName)
		{
			AnimationState target = this[animationName];
			if (target == null) return false;
			foreach (AnimationState s in States) {
				if (s != target) s.enabled = false;
			}
			target.enabled = true;
			target.time = 0;
			return true;
		}

		public bool IsPlaying(string animationName)
		{
			AnimationState s = this[animationName];
			// A Once state stays enabled past its end here, so its time decides; Unity stops it.
			return s != null && s.enabled && (s.wrapMode != WrapMode.Once || s.time < s.length);
		}

		public void Stop()
		{
			foreach (AnimationState s in States) {
				s.enabled = false;
				s.time = 0;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States).GetEnumerator();
		}

		void Start()
		{
			// Unity plays here only if playAutomatically is set.
			Play();
		}

		void Update()
		{
			foreach (AnimationState s in States.ToArray()) {
				if (s.enabled) s.Advance(gameObject, Time.deltaTime);
			}
		}
	}
}

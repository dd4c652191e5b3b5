// Stand-in for UnityEngine.AnimationClip: a named clip with a length and its events.
// In prefab data a clip is written "name:length", then any events as ":time=Function" or ":time=Function(int)", and its wrap mode as ":Loop"
// (or another WrapMode name).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Once;
		/// <summary>
		/// Shared array here; Unity's events getter returns a copy.
		/// </summary>
		public AnimationEvent[] events = new AnimationEvent[0];

		internal static AnimationClip Parse(string text)
		{
			string[] parts = text.Split(':');
			AnimationClip clip = new AnimationClip();
			clip.name = parts[0];
			if (parts.Length > 1) clip.length = float.Parse(parts[1], CultureInfo.InvariantCulture);
			List<AnimationEvent> list = new List<AnimationEvent>();
			for (int i = 2; i < parts.Length; i++) {
				string[] ev = parts[i].Split('=');
				if (ev.Length == 1) {
					clip.wrapMode = (WrapMode)System.Enum.Parse(typeof(WrapMode), ev[0]);
					continue;
				}
				AnimationEvent e = new AnimationEvent();
				e.time = float.Parse(ev[0], CultureInfo.InvariantCulture);
				e.functionName = ev[1];
				int open = e.functionName.IndexOf('(');
				if (open >= 0) {
					e.intParameter = int.Parse(e.functionName.Substring(open + 1).TrimEnd(')'));
					e.functionName = e.functionName.Substring(0, open);
					e.hasParameter = true;
				}
				list.Add(e);
			}
			clip.events = list.ToArray();
			return clip;
		}
	}
}

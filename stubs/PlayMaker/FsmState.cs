// Stand-in for PlayMaker's FsmState: a named state with its actions and its transitions (event name -> state name).
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmState
	{
		public string Name;
		public List<FsmStateAction> Actions = new List<FsmStateAction>();
		public List<string> TransitionEvents = new List<string>();
		public List<string> TransitionTargets = new List<string>();

		public FsmState AddTransition(string eventName, string toState)
		{
			TransitionEvents.Add(eventName);
			TransitionTargets.Add(toState);
			return this;
		}
	}
}

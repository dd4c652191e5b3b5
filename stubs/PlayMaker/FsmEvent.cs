// Stand-in for PlayMaker's FsmEvent: an event by name, which the active state's transitions follow.
using System;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmEvent
	{
		public string Name;
	}
}

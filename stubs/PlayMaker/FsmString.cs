// Stand-in for PlayMaker's FsmString: a string value of an action.
using System;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmString
	{
		public string Value;

		public static implicit operator FsmString(string value)
		{
			FsmString s = new FsmString();
			s.Value = value;
			return s;
		}
	}
}

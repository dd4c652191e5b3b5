// Stand-in for PlayMaker's FsmBool: a bool value of an action.
using System;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmBool
	{
		public bool Value;

		public static implicit operator FsmBool(bool value)
		{
			FsmBool b = new FsmBool();
			b.Value = value;
			return b;
		}
	}
}

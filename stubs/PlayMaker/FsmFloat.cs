// Stand-in for PlayMaker's FsmFloat: a float value, or a named FSM variable that actions share.
using System;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmFloat
	{
		public string Name;
		public float Value;

		public static implicit operator FsmFloat(float value)
		{
			FsmFloat f = new FsmFloat();
			f.Value = value;
			return f;
		}
	}
}

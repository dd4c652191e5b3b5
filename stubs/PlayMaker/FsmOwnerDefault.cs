// Stand-in for PlayMaker's FsmOwnerDefault: an action's target, the FSM's own GameObject unless one is set.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmOwnerDefault
	{
		public GameObject gameObject;
	}
}

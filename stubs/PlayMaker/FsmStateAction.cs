// Stand-in for PlayMaker's FsmStateAction: the base of the game's actions, run by the state that holds them.
// Not abstract, so that Instantiate copies a state's actions with the rest of the FSM data.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmStateAction
	{
		Fsm fsm;
		internal bool finished;

		public Fsm Fsm
		{
			get { return fsm; }
			internal set { fsm = value; }
		}

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnFixedUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		public void Finish()
		{
			finished = true;
		}

		public void LogWarning(string text)
		{
			Debug.LogWarning(text);
		}

		public void LogError(string text)
		{
			Debug.LogError(text);
		}
	}
}

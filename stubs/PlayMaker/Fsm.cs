// Stand-in for PlayMaker's Fsm: the state machine of a PlayMakerFSM as its actions see it (see PlayMakerFSM for the rules).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Runs one state at a time: entering resets each action's finished flag and calls OnEnter in
	/// order, stopping early if an action changed state. Tick skips finished actions, and FINISHED
	/// is sent once all of them have finished. An event raised during OnExit is held in pending and
	/// handled after the next state is entered.
	/// </summary>
	[Serializable]
	public class Fsm
	{
		public List<FsmState> States = new List<FsmState>();
		public List<FsmFloat> FloatVariables = new List<FsmFloat>();
		// Transitions that any state follows (PlayMaker's global transitions), when the active state has none for the event.
		public FsmState GlobalTransitions = new FsmState();
		PlayMakerFSM owner;
		FsmState active;
		bool exiting;
		string pending;

		public FsmState ActiveState
		{
			get { return active; }
		}

		// The configured GameObject, or the FSM's own when none is set.
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null || (object)ownerDefault.gameObject == null) return owner.gameObject;
			return ownerDefault.gameObject;
		}

		public FsmFloat GetFsmFloat(string varName)
		{
			foreach (FsmFloat variable in FloatVariables) {
				if (variable.Name == varName) return variable;
			}
			return null;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) Event(fsmEvent.Name);
		}

		internal void Event(string eventName)
		{
			if (active == null || !owner.isActiveAndEnabled) return;
			if (exiting) {
				pending = eventName;
				return;
			}
			FsmState from = active.TransitionEvents.Contains(eventName) ? active : GlobalTransitions;
			int i = from.TransitionEvents.IndexOf(eventName);
			if (i < 0) return;
			string target = from.TransitionTargets[i];
			exiting = true;
			foreach (FsmStateAction action in active.Actions) action.OnExit();
			exiting = false;
			foreach (FsmState state in States) {
				if (state.Name == target) {
					Enter(state);
					break;
				}
			}
			if (pending != null) {
				string next = pending;
				pending = null;
				Event(next);
			}
		}

		internal void Start(PlayMakerFSM owner)
		{
			this.owner = owner;
			foreach (FsmState state in States) {
				foreach (FsmStateAction action in state.Actions) action.Fsm = this;
			}
			if (States.Count > 0) Enter(States[0]);
		}

		internal void Stop()
		{
			FsmState state = active;
			active = null;
			if (state != null) {
				foreach (FsmStateAction action in state.Actions) action.OnExit();
			}
		}

		void Enter(FsmState state)
		{
			active = state;
			foreach (FsmStateAction action in state.Actions) action.finished = false;
			foreach (FsmStateAction action in state.Actions) {
				action.OnEnter();
				if (active != state) return;
			}
			CheckFinished(state);
		}

		internal void Tick(bool fixedStep)
		{
			FsmState state = active;
			if (state == null) return;
			foreach (FsmStateAction action in state.Actions) {
				if (action.finished) continue;
				if (fixedStep) action.OnFixedUpdate();
				else action.OnUpdate();
				if (active != state) return;
			}
			CheckFinished(state);
		}

		void CheckFinished(FsmState state)
		{
			foreach (FsmStateAction action in state.Actions) {
				if (!action.finished) return;
			}
			Event("FINISHED");
		}
	}
}

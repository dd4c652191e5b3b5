// Stand-in for PlayMaker's PlayMakerFSM: a component running a state machine (HutongGames.PlayMaker.Fsm).
// A Unity project holds the machine as FSM data: here prefab text (see PrefabLoader), or the host defines it in code:
//   PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
//   PlaySpriteAnimation walk = new PlaySpriteAnimation();
//   walk.Reset();                                   // the editor's defaults, if wanted; then the fields, as FSM data sets them
//   walk.animName = "walk";
//   walk.loopEvent = new FsmEvent { Name = "LOOPED" };
//   fsm.AddState("Walk", walk).AddTransition("LOOPED", "Attack").AddTransition("VICTORY", "Win");
//   fsm.AddState("Attack", ...);                    // the first state added is the start state
//   fsm.AddFloat("summonInterval", 0);              // a float variable, found by name with Fsm.GetFsmFloat
// The machine starts in Start (an FSM disabled before its first frame never starts) and enters the start state: OnEnter of
// each action once, then OnUpdate each frame and OnFixedUpdate each physics step until the action calls Finish(); when
// every action of the state has finished, the event "FINISHED" is sent. An event (Fsm.Event from an action, SendEvent,
// BroadcastEvent, or from any C# handler) follows the active state's transition: OnExit of each action, then the new state
// is entered; an event sent from OnExit is handled in the state entered next. A disabled or inactive FSM neither runs nor
// takes events. A global transition (Fsm.GlobalTransitions) is followed from any state that has no transition for the
// event. The definition is serialized data: Instantiate copies it, pointing references at the clone's parts.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField]
	Fsm fsm = new Fsm();

	public Fsm Fsm
	{
		get { return fsm; }
	}

	public FsmState AddState(string name, params FsmStateAction[] actions)
	{
		FsmState state = new FsmState();
		state.Name = name;
		state.Actions.AddRange(actions);
		fsm.States.Add(state);
		return state;
	}

	public void AddFloat(string name, float value)
	{
		FsmFloat variable = value;
		variable.Name = name;
		fsm.FloatVariables.Add(variable);
	}

	public void SendEvent(string eventName)
	{
		fsm.Event(eventName);
	}

	public static void BroadcastEvent(string fsmEventName)
	{
		foreach (GameObject go in Engine.AllSceneObjects()) {
			foreach (PlayMakerFSM machine in go.GetComponents<PlayMakerFSM>()) machine.SendEvent(fsmEventName);
		}
	}

	void Start()
	{
		fsm.Start(this);
	}

	void Update()
	{
		fsm.Tick(false);
	}

	void FixedUpdate()
	{
		fsm.Tick(true);
	}

	// As PlayMaker's Reset On Disable (on by default) does when the machine goes with its object: its state is exited.
	void OnDestroy()
	{
		fsm.Stop();
	}
}

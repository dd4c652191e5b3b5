/*
 * Fires the configured FSM event when the state is left, then writes a log line.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Check if a character can attack and send an event.")]
    [ActionCategory(ActionCategory.StateMachine)]
    public class OnExitDebug : FsmStateAction
    {
        public FsmEvent sendEvent;

        public override void OnExit()
        {
            Fsm.Event(sendEvent);

            Debug.Log("OnExitDebug OnExit");
        }
    }
}

/*
 * A PlayMaker action that holds the tutorial state until the stage is ready. On entry it caches
 * the UnitManager and EnvManager from the game core object. Each fixed update it checks both, and
 * once they are ready it sends sendEvent and finishes.
 */
using UnityEngine;
using System.Collections;

using StringTable = System.Collections.Hashtable;
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Load stage element")]
	public class LoadTutorialStage : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameCoreObject;
		
		private UnitManager unitManager;
		private EnvManager envManager;
		
		[Tooltip("Event to send.")]
		public FsmEvent sendEvent;
		
		public override void Reset()
		{
			gameCoreObject = null;
			sendEvent = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameCoreObject);
			unitManager = go.GetComponent<UnitManager>();
			envManager = go.GetComponent<EnvManager>();
			
			// If this action runs inside the state named "GameEnd", it loads MapSelection at once,
			// without a loading screen.
			if (Fsm.ActiveState.Name == "GameEnd")
			{
				Manager.SceneManager.LoadScene(Scene.MapSelection);
			}
		}
		
		public override void OnFixedUpdate()
		{
			// Firing needs a summoned hero and a finished environment load together. Finish()
			// stops further polling, so the event is sent once.
			if (unitManager != null && unitManager.IsSummonedHero && envManager.IsFinishLoad)
			{
				Fsm.Event(sendEvent);
				Finish();
			}
		}
	}
}

/*
 * Sets a Unit's IsVisible flag on state entry and, by default, puts back its earlier value when
 * the state exits. DoSetVisibility stores the component and its prior visibility in fields that
 * OnExit reads.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip(" on a Game Object.")]
	public class SetUnitVisibility : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Unit))]
		public FsmOwnerDefault gameObject;
		
		[Tooltip("Should the object be set to visible or invisible?")]
		public FsmBool visible;
		
		[Tooltip("Resets to the initial visibility once\nit leaves the state")]
		public bool resetOnExit;

		Unit unit;
		bool initialVisibility;
		
		public override void Reset()
		{
			gameObject = null;
			visible = false;
			// Restoring on exit is the default.
			resetOnExit = true;

			unit = null;
			initialVisibility = false;
		}

		public override void OnEnter()
		{
			DoSetVisibility(Fsm.GetOwnerDefaultTarget(gameObject));
			
			Finish();
		}

		public override void OnExit()
		{
			if (resetOnExit && unit != null)
			{
				unit.IsVisible = initialVisibility;
			}
		}

		void DoSetVisibility(GameObject go)
		{
			if (go == null) return;
			
			unit = go.GetComponent<Unit>();
			
			if (unit == null)
			{
				LogError("Missing Component!");
				return;
			}

			// Captured before overwriting, so OnExit can put it back.
			initialVisibility = unit.IsVisible;
			unit.IsVisible = visible.Value;
		}
	}
}

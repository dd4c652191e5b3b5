using UnityEngine;

namespace HutongGames.PlayMaker.Actions {

	/// <summary>
	/// Accumulate combo of melee attack.
	/// </summary>
	[ActionCategory(ActionCategory.AI)]
	[Tooltip("Accumulate combo of melee attack.")]
	public class AccumulateMeleeCombo : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Character to cool down.")]
		public FsmOwnerDefault gameObject;
		
		public override void Reset()
		{
			gameObject = null;
		}
		
		// Code that runs on entering the state.
		public override void OnEnter()
		{
			// Get the GameObject
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			
			// Owners without a MeleeAttack are left untouched. Nothing here calls Finish, so the
			// state stays active until something else moves the FSM on.
			MeleeAttack attack = go.GetComponent<MeleeAttack>();
			if (attack != null) {
				attack.AccumulateCombo();
			}
		}
	}
}

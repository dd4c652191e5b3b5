/*
 * Resets the melee combo once on state entry, if the target has a MeleeAttack component, then
 * finishes immediately. The target object itself must exist, because GetComponent is called on it
 * unchecked.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Reset combo of melee attack.")]
	public class ResetMeleeCombo : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Character to cool down.")]
		public FsmOwnerDefault gameObject;

		public override void Reset()
		{
			gameObject = null;
		}

		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			MeleeAttack meleeAttack = go.GetComponent<MeleeAttack>();
			if (meleeAttack != null)
			{
				meleeAttack.ResetCombo();
			}

			Finish();
		}
	}
}

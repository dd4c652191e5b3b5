/*
 * Resets the ranged combo once on state entry, if the target has a RangedAttack component, then
 * finishes immediately. The target object itself must exist, because GetComponent is called on it
 * unchecked.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Reset combo of ranged attack.")]
	public class ResetRangedCombo : FsmStateAction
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
			RangedAttack rangedAttack = go.GetComponent<RangedAttack>();
			if (rangedAttack != null)
			{
				rangedAttack.ResetCombo();
			}

			Finish();
		}
	}
}

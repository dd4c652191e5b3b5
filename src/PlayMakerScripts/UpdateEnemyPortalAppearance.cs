/*
 * Shows one of two objects according to the Unit's health: the half object when Hp is below half
 * of MaxHp, otherwise the idle object. OnEnter deactivates both, so the first update always turns
 * one on. After that, a swap happens only when the wanted object is inactive, and it switches the
 * other one off.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	using HutongGames.PlayMaker;

	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Update appearance.")]
	public class UpdateEnemyPortalAppearance : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Unit.")]
		public FsmOwnerDefault gameObject;
		public GameObject idleGameObject;
		public GameObject halfGameObject;

		protected Unit unit;

		public override void Reset()
		{
			gameObject = null;
			idleGameObject = null;
			halfGameObject = null;
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			unit = go.GetComponent<Unit>();
			idleGameObject.SetActiveRecursively(false);
			halfGameObject.SetActiveRecursively(false);
		}

		public override void OnUpdate()
		{
			// For example, with MaxHp 100, Hp 49 shows the half object and Hp 50 shows the idle
			// one.
			if (unit.Hp < unit.MaxHp / 2f)
			{
				if (!halfGameObject.active)
				{
					halfGameObject.SetActiveRecursively(true);
					idleGameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if (!idleGameObject.active)
				{
					idleGameObject.SetActiveRecursively(true);
					halfGameObject.SetActiveRecursively(false);
				}
			}
		}
	}
}

/*
 * Spawns the effect prefab once, at the target unit's position plus the position offset, then
 * finishes. The target must carry a Unit, whose UnitTransform supplies the base point.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Update appearance.")]
	public class ShowEffect : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Unit.")]
		public FsmOwnerDefault gameObject;
		public GameObject effect;
		public Vector2 position;

		protected Unit unit;

		public override void Reset()
		{
			gameObject = null;
			position = Vector2.zero;

			unit = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			unit = go.GetComponent<Unit>();

			DoShowEffect();

			Finish();
		}

		void DoShowEffect()
		{
			// Only x and y are offset, and z is fixed at -8, the same depth Ammo uses for hit
			// effects. For example, a unit at (3, 1) with offset (0, 2) spawns the effect at (3,
			// 3, -8).
			Vector3 instantiatePosition = new Vector3(unit.UnitTransform.position.x + position.x,
			                           unit.UnitTransform.position.y + position.y, -8);
			Object.Instantiate(effect, instantiatePosition, Quaternion.identity);
		}
	}
}

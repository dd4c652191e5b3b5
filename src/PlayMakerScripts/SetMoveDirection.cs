/*
 * Writes a fixed direction into the target's Character.MoveDirection on state entry and finishes
 * at once. A missing object or component is skipped silently. Actions that read MoveDirection each
 * frame, such as RefreshCharacterDirection, then pick up the new value.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip(" on a Game Object.")]
	public class SetMoveDirection : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Character))]
		public FsmOwnerDefault characterObject;

		[RequiredField]
		public Character.Direction moveDirection;

		public override void Reset()
		{
			characterObject = null;
			moveDirection = Character.Direction.None;
		}
		
		public override void OnEnter()
		{
			DoSetMoveDirection();
			
			Finish();
		}
		
		void DoSetMoveDirection()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(characterObject);

			if (go != null)
			{
				Character character = go.GetComponent<Character>();
				if (character != null)
				{
					character.MoveDirection = moveDirection;
				}
			}
		}
	}
}

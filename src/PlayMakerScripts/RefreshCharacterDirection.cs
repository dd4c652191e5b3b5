/*
 * Keeps a character's facing in step with its MoveDirection by setting the x scale of its unit
 * transform every frame while the state is active. OnEnter caches the Character component, its
 * UnitTransform and a child named Colliders. OnUpdate then calls RefreshDirection, which picks a
 * scale from the direction and from whether the unit is player-owned. For units not owned by the
 * player, the Colliders child gets the opposite x sign to its parent. OnExit can restore the idle
 * facing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Check if a character need move and send an event.")]
	public class RefreshCharacterDirection : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Character))]
		[Tooltip("Character to check.")]
		public FsmOwnerDefault gameObject;

		[Tooltip("Reset on exit?")]
		public bool resetOnExit;

		Character character;
		Transform transform;
		Transform colliderTransform;

		public override void Reset()
		{
			gameObject = null;
			resetOnExit = false;
			character = null;
			transform = null;
			colliderTransform = null;
		}

		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			// There are no null checks here. The target must carry a Character with a
			// UnitTransform, and non-player units also need a Colliders child.
			character = go.GetComponent<Character>();
			transform = character.UnitTransform;
			colliderTransform = transform.Find("Colliders");
		}

		public override void OnUpdate()
		{
			if (character != null && transform != null)
			{
				RefreshDirection();
			}
		}

		public void RefreshDirection()
		{
			// Left gives -1 and Right gives +1 for every owner. When idle, player units face +1
			// and others face -1.
			switch (character.MoveDirection)
			{
				case Character.Direction.Left:
					if (character.UnitOwner == UnitOwner.Player)
					{
						if (transform.localScale.x != -1)
						{
							transform.localScale = new Vector3(-1, 1, 1);
						}
					}
					else
					{
						// flip transform
						if (transform.localScale.x != -1)
						{
							transform.localScale = new Vector3(-1, 1, 1);
						}
						// The child's scale is the negation of the parent's, so with a parent at
						// -1 the child is +1 and the colliders' world x scale stays +1 in either
						// facing.
						colliderTransform.localScale = new Vector3(-transform.localScale.x, 1, 1);
					}
					break;
				
				case Character.Direction.Right:
					if (character.UnitOwner == UnitOwner.Player)
					{
						if (transform.localScale.x != 1)
						{
							transform.localScale = new Vector3(1, 1, 1);
						}
					}
					else
					{
						// flip transform
						if (transform.localScale.x != 1)
						{
							transform.localScale = new Vector3(1, 1, 1);
						}
						colliderTransform.localScale = new Vector3(-transform.localScale.x, 1, 1);
					}
					break;
				
				case Character.Direction.None:
					if (character.UnitOwner == UnitOwner.Player)
					{
						if (transform.localScale.x != 1)
						{
							transform.localScale = new Vector3(1, 1, 1);
						}
					}
					else
					{
						// flip transform
						if (transform.localScale.x != -1)
						{
							transform.localScale = new Vector3(-1, 1, 1);
						}
						colliderTransform.localScale = new Vector3(-transform.localScale.x, 1, 1);
					}
					break;
			}
			
			// Refresh
			transform.position = transform.position;
		}
		
		public override void OnExit()
		{
			// Applies the same scale as Direction.None: +1 for player units, and -1 with a
			// mirrored Colliders child for others.
			if (resetOnExit && transform != null)
			{
				// flip transform
				if (character.UnitOwner == UnitOwner.Player)
				{
					if (transform.localScale.x != 1)
					{
						transform.localScale = new Vector3(1, 1, 1);
					}
				}
				else
				{
					if (transform.localScale.x != -1)
					{
						transform.localScale = new Vector3(-1, 1, 1);
					}
					colliderTransform.localScale = new Vector3(-transform.localScale.x, 1, 1);
				}
				transform.position = transform.position;
			}
		}
	}
}

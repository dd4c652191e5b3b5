/*
 * Switches the target's legacy Animation between an Idle and a Half clip each frame, based on
 * whether the Unit's Hp is below half its MaxHp. The chosen name is recorded in
 * Unit.LastAnimationName. OnEnter only sets LastAnimationName to Idle, and playback starts on the
 * first update.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Update appearance.")]
	public class UpdateAppearance : FsmStateAction
	{
		const string IDLE_ANIMATION_NAME = "Idle";
		const string HALF_ANIMATION_NAME = "Half";

		[RequiredField]
		[Tooltip("Unit.")]
		public FsmOwnerDefault gameObject;

		protected Unit unit;
		protected Animation animation;

		public override void Reset()
		{
			gameObject = null;

			unit = null;
			animation = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			unit = go.GetComponent<Unit>();
			animation = go.animation;
			unit.LastAnimationName = IDLE_ANIMATION_NAME;
		}
		
		public override void OnUpdate()
		{
			// The comparison is strict: with MaxHp 100, Hp 49.9 plays Half, while exactly 50 keeps
			// Idle. Play runs only when the wanted clip isn't already playing, so the clip is not
			// restarted every frame.
			if (unit.Hp < unit.MaxHp / 2f)
			{
				if (!animation.IsPlaying(HALF_ANIMATION_NAME))
				{
					animation.Play(HALF_ANIMATION_NAME);
					unit.LastAnimationName = HALF_ANIMATION_NAME;
				}
			}
			else
			{
				if (!animation.IsPlaying(IDLE_ANIMATION_NAME))
				{
					animation.Play(IDLE_ANIMATION_NAME);
					unit.LastAnimationName = IDLE_ANIMATION_NAME;
				}
			}
		}
	}
}

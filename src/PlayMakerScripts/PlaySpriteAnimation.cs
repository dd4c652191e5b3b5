/*
 * Plays a named exSpriteAnimation clip on the target object when the state is entered. It then
 * watches that clip each frame to raise finish or loop events, and can stop it when the state is
 * left. DoPlayAnimation resolves the object and its component, looks up the clip state and stores
 * it in anim together with its starting time. OnUpdate does nothing unless anim is set, so a
 * failed lookup leaves the action finished and inert. OnExit looks the component up again instead
 * of using the stored state.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Animation)]
	[Tooltip("Plays an Sprite Animation on a Game Object.")]
	public class PlaySpriteAnimation : FsmStateAction
	{
		[Tooltip("Game Object to play the animation on.")]
		[RequiredField]
		[CheckForComponent(typeof(exSpriteAnimation))]
		public FsmOwnerDefault gameObject;

		[Tooltip("The name of the animation to play.")]
		public FsmString animName;

		[Tooltip("Event to send when the animation is finished playing. NOTE: Not sent with Loop or PingPong wrap modes!")]
		public FsmEvent finishEvent;

		[Tooltip("Event to send when the animation loops. If you want to send this event to another FSM use Set Event Target. NOTE: This event is only sent with Loop and PingPong wrap modes.")]
		public FsmEvent loopEvent;

		[Tooltip("Stop playing the animation when this state is exited.")]
		public bool stopOnExit;

		/// <summary>
		/// Clip state found by name in DoPlayAnimation. It stays null if any lookup fails, which
		/// makes OnUpdate return early.
		/// </summary>
		exSpriteAnimState anim;
		/// <summary>
		/// Clip time sampled right after Play. The loop check uses it to tell whether the clip was
		/// still before its end when it started.
		/// </summary>
		float prevAnimTime;

		public override void Reset()
		{
			gameObject = null;
			animName = null;
			finishEvent = null;
			loopEvent = null;
			stopOnExit = false;
		}

		public override void OnEnter()
		{
			DoPlayAnimation();
		}

		void DoPlayAnimation()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// A missing object or an empty name ends the action silently, without a warning.
			if (go == null || string.IsNullOrEmpty(animName.Value))
			{
				Finish();
				return;
			}

			if (string.IsNullOrEmpty(animName.Value))
			{
				LogWarning("Missing animName!");
				Finish();
				return;
			}
			
			exSpriteAnimation animation = go.GetComponent<exSpriteAnimation>();
			if (animation == null)
			{
				LogWarning("Missing animation component!");
				Finish();
				return;
			}
			
			// The clip is looked up before Play, so a name the component does not know ends the
			// action with a warning.
			anim = animation.GetAnimation(animName.Value);
			if (anim == null)
			{
				LogWarning("Missing animation: " + animName.Value);
				Finish();
				return;
			}
			
			animation.Play(animName.Value);
			
			prevAnimTime = anim.time;
		}

		public override void OnUpdate()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null || anim == null) return;

			// handle finish event - check for done when not looping
			if (anim.wrapMode == WrapMode.ClampForever && anim.time > anim.length)
			{
				if (finishEvent == null)
				{
					Finish();
				}
				else
				{
					Fsm.Event(finishEvent);
				}
			}
			
			// handle loop event - check when anim time wraps round
			if (anim.wrapMode != WrapMode.ClampForever && 
                anim.time > anim.length && 
                prevAnimTime < anim.length)
			{
				Fsm.Event(loopEvent);
			}
		}
		
		public override void OnExit()
		{
			if (stopOnExit)
			{
				StopAnimation();
			}
		}
		
		void StopAnimation()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null) return; 
			
			exSpriteAnimation animation = go.GetComponent<exSpriteAnimation>();
			if (animation != null)
			{
				// Stop is called only while this action's clip is playing, so a different clip
				// started elsewhere is left running.
				if (animation.IsPlaying(animName.Value))
				{
					animation.Stop();
				}
			}
		}
	}
}

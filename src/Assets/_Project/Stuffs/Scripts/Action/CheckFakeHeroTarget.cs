/*
 * Runs on every physics step while the state is active, chooses what the owner character should do
 * next, sends that one FSM event and finishes the state. OnEnter caches the root transform, the
 * melee and ranged attack components, the Vision component and the selected profile's game mode,
 * and it fills a static EnvManager shared by every instance of this action. DoCheckTarget checks
 * in fixed priority order: retreat while a right-side target is seen and the root is left of the
 * background's right bound, then melee, then ranged, and otherwise advance or cool down.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	
	/// <summary>
	/// Check if a character can attack and send an event.
	/// </summary>
	[ActionCategory(ActionCategory.AI)]
	[Tooltip("Check if a character can attack and send an event.")]
	public class CheckFakeHeroTarget : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Root.")]
		public FsmOwnerDefault root;

		[RequiredField]
		[CheckForComponent(typeof(Character))]
		[Tooltip("Character to check.")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[CheckForComponent(typeof(Vision))]
		[Tooltip("Vision.")]
		public FsmOwnerDefault visionObject;
		
		[Tooltip("Event to send when needs cooldown.")]
		public FsmEvent cooldownEvent;
		
		[Tooltip("Event to send when needs melee attack.")]
		public FsmEvent meleeAttackEvent;
		
		[Tooltip("Event to send when needs ranged attack.")]
		public FsmEvent rangedAttackEvent;
		
		[Tooltip("Event to send when needs going forward.")]
		public FsmEvent goForwardEvent;
		
		[Tooltip("Event to send when needs going backward.")]
		public FsmEvent goBackwardEvent;

		[Tooltip("Event to send when needs stepping backward.")]
		public FsmEvent stepBackwardEvent;

		MeleeAttack meleeAttack;
		
		RangedAttack rangedAttack;

		Vision vision;

		GamePlayMode gamePlayMode ;

		/// <summary>
		/// Static, so one lookup of the "GameCore" object serves every instance of this action; the
		/// lookup runs only while the field is still null.
		/// </summary>
		static EnvManager envManager;
		
		Transform transform;
		
		public override void Reset()
		{
			root = null;
			gameObject = null;
			visionObject = null;
			cooldownEvent = null;
			meleeAttackEvent = null;
			rangedAttackEvent = null;
			goForwardEvent = null;
			stepBackwardEvent = null;
		}
		
		// Code that runs on entering the state.
		public override void OnEnter()
		{
			// The root's x position, not the checked character's, is what DoCheckTarget compares
			// with the background bound.
			this.transform = Fsm.GetOwnerDefaultTarget(root).GetComponent<Transform>();
			
			// Get the GameObject
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			
			this.meleeAttack = go.GetComponent<MeleeAttack>();
		
			this.rangedAttack = go.GetComponent<RangedAttack>();

			GameObject visionOwner = Fsm.GetOwnerDefaultTarget(visionObject);
			
			this.vision = visionOwner.GetComponent<Vision>();


			if(envManager == null) {
				envManager = GameObject.Find("GameCore").GetComponent<EnvManager>();
			}

			// Without a profile manager the game mode keeps its default value.
			if(Manager.UserProfileManager != null) {
				this.gamePlayMode = Manager.UserProfileManager.GetSelectedProfile().GameMode;
			}
		}
		
		/// <summary>
		/// DoCheckTarget runs every fixed step until an event is sent. If the chosen event field is
		/// empty, the method returns without calling Finish, so the same check repeats on the next
		/// step.
		/// </summary>
		public override void OnFixedUpdate(){
			DoCheckTarget();
		}
		
		private void DoCheckTarget(){	
			bool allowAttackTarget = true;


			// Highest priority. For example, with BgBound.xMax at 10 and the root at x 8,
			// goBackwardEvent is sent even when an attack is ready.
			if(this.vision != null &&
			   this.vision.HasRightTarget &&
			   envManager != null) {
				if (this.transform.position.x < envManager.BgBound.xMax) {
					if(goBackwardEvent != null) {
						Fsm.Event(goBackwardEvent);
						Finish();
					}
					return;
				}
			}
			
			// A melee target takes precedence over a ranged one, and it gets the same position
			// test before any attack.
			if(meleeAttack != null && this.meleeAttack.HasTarget) {
				if (this.transform.position.x < envManager.BgBound.xMax) {
					if(goBackwardEvent != null) {
						Fsm.Event(goBackwardEvent);
						Finish();
					}
					return;
				}

				if (this.meleeAttack.CanAttack) {
					if(meleeAttackEvent != null) {
						Fsm.Event(meleeAttackEvent);
						Finish();
					}
					return;
				} else {
					// The melee target exists but is still cooling down, so the code below sends
					// cooldownEvent instead of goForwardEvent.
					allowAttackTarget = false;
				}
			} else if(this.rangedAttack != null && this.rangedAttack.HasTarget) {
				// The ranged branch always ends here: it attacks when ready and otherwise steps
				// backward, never reaching forward or cooldown.
				if (this.rangedAttack.CanAttack) {
					if(rangedAttackEvent != null) {
						Fsm.Event(rangedAttackEvent);
						Finish();
					}
					return;
				} 
				if(stepBackwardEvent != null) {
					Fsm.Event(stepBackwardEvent);
					Finish();
				}
				return;
			} 
			
			// Reached when neither attack has a target (go forward) or when the melee attack is
			// blocked (cool down).
			if (allowAttackTarget) {
				if(goForwardEvent != null) {
					Fsm.Event(goForwardEvent);
					Finish();
				}
			} else {
				if(cooldownEvent != null) {
					Fsm.Event(cooldownEvent);
					Finish();
				}
			}
			
			return;
		}
	}
}

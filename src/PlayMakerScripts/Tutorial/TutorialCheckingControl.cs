/*
 * Runs one step of the tutorial, chosen by tutorialChecking. On entry SetupChecking prepares that
 * step through the TutorialObjectCollector on the owner: it spawns enemies, sets Defense values,
 * enables or disables buttons, and hooks callbacks. Each step then ends in one of two ways. Some
 * steps are polled in OnFixedUpdate. Others wait for a unit event or button callback, whose
 * handler unhooks itself. Either way the step ends by sending sendEvent to the FSM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using StringTable = System.Collections.Hashtable;
using DataArray = System.Collections.Generic.List<UnityEngine.TextAsset>;
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Tutorial")]
    public class TutorialCheckingControl : FsmStateAction
    {
		public FsmOwnerDefault ownerDefault;
		[Tooltip("Event to send.")]
		public FsmEvent sendEvent;
		
		// Other 
		public int tutorialSection = 0;
			
		TutorialObjectCollector collector;
		/// <summary>
		/// Set per action instance. The same value picks both the setup in SetupChecking and the
		/// completion test in OnFixedUpdate or the handlers.
		/// </summary>
		public TutorialManager.TutorialChecking tutorialChecking;
		/// <summary>
		/// Holds the unit's parent transform, because positions are compared through the parent's
		/// localPosition.
		/// </summary>
		public Transform heroTransform;
		public Transform enemyTransform;
		
		/// <summary>
		/// A snapshot of the hero's Hp, taken when ENEMY_ATTACK is set up. A later lower Hp means
		/// the hero was hit.
		/// </summary>
		public float heroHP;
		/// <summary>
		/// Written by the death handlers before they drop items at that x position.
		/// </summary>
		public float enemyPosX;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
			GameObject go = Fsm.GetOwnerDefaultTarget(ownerDefault);
			collector = go.GetComponent<TutorialObjectCollector>();
			tutorialSection = collector.tutorialManager.tutorialSection;
			// Must run before the first OnFixedUpdate, because the polled steps read transforms
			// and snapshots filled in here.
			SetupChecking();
        }

        public override void OnExit()
        {
        }

        public override void OnFixedUpdate()
        {
			// None of the polled cases call Finish. sendEvent is raised on every fixed update
			// while the condition holds, until the FSM leaves the state.
			switch( tutorialChecking ){
			case TutorialManager.TutorialChecking.NONE:		// Nothing.
				break;
			case TutorialManager.TutorialChecking.HERO_MOVE:
				// For example, a hero parent at x 6.2 fires; one at x 6.0 does not.
				if (heroTransform.localPosition.x > 6f)
				{
					Fsm.Event(sendEvent);
				}
				break;
			case TutorialManager.TutorialChecking.ENEMY_COMING:
				// Fires when the enemy is more than 1 unit to the right of the hero. For example,
				// enemy 8.5 and hero 7 give 1.5, so the camera switches to the enemy and the event
				// is sent.
				if (enemyTransform.localPosition.x - heroTransform.localPosition.x > 1f)
				{
					collector.cameraMove.ChangeTarget(enemyTransform.gameObject);
					Fsm.Event(sendEvent);
				}
				break;
			case TutorialManager.TutorialChecking.ENEMY_ATTACK:
				// Any drop below the snapshot counts. For example, a snapshot of 100 and a current
				// Hp of 96 fires. The enemy is then slowed from 20 to 1, and the hero's Defense
				// goes back to 1000.
				if (heroHP > collector.unitManager.SummonedHero.Hp) {
					if (collector.tutorialManager.enemy != null) {
						collector.tutorialManager.enemy.MoveSpeed = 1f;
					}
					collector.unitManager.SummonedHero.Defense = 1000;
					Fsm.Event(sendEvent);	
				}
				break;
			case TutorialManager.TutorialChecking.SUMMON_ALLY:
				break;
			case TutorialManager.TutorialChecking.PICK_ITEM:
				// The drop is counted as picked up once the tutorial manager's dropItem reference
				// becomes null.
				if( collector.tutorialManager.dropItem == null ){
					ItemPicked(null);
				}
				break;
			}
        }
		
		private void SetupChecking(){
			switch( tutorialChecking ){
			case TutorialManager.TutorialChecking.NONE:		// Nothing.
				break;
			case TutorialManager.TutorialChecking.HERO_MOVE:
				heroTransform = collector.unitManager.SummonedHero.transform.parent;
				// During the movement step both portals and the hero get Defense 1000. Only the
				// right move button and no MP button pass-through are allowed.
				collector.unitManager.HomePortal.Defense = 1000f;
				collector.unitManager.EnemyPortal.Defense = 1000f;
				collector.unitManager.SummonedHero.Defense = 1000f;
				
				collector.moveLeft.collider.enabled = false;
				collector.moveRight.collider.enabled = true;
				collector.mpButton.AllowPass = false;
				break;
			case TutorialManager.TutorialChecking.ENEMY_COMING:
				collector.tutorialManager.AddEnemy("T01", new Vector3(15f, 0.08f, 25f));
				collector.tutorialManager.enemy.Defense = 1000;
				heroTransform = collector.unitManager.SummonedHero.transform.parent;
				enemyTransform = collector.tutorialManager.enemy.transform.parent;
				
				collector.moveLeft.collider.enabled = true;
				collector.moveRight.collider.enabled = true;
				break;
			case TutorialManager.TutorialChecking.KILL_ENEMY:
				collector.cameraMove.ChangeTarget(collector.unitManager.SummonedHero.transform.parent.gameObject);
				collector.tutorialManager.enemy.beforeDeadEvent+=EnemyDeadHandler;
				collector.tutorialManager.enemy.Defense = 0f;
				collector.moveLeft.collider.enabled = true;
				collector.moveRight.collider.enabled = true;
				break;
			case TutorialManager.TutorialChecking.ENEMY_ATTACK:
				collector.unitManager.SummonedHero.Defense = 0f;
				heroTransform = collector.unitManager.SummonedHero.transform.parent;
				heroHP = collector.unitManager.SummonedHero.Hp;
				
				// The enemy spawns 5 units ahead of the hero's current x, with MoveSpeed 20.
				collector.tutorialManager.AddEnemy("T06", new Vector3(heroTransform.localPosition.x + 5f, 0.08f, 30f));
				collector.tutorialManager.enemy.MoveSpeed = 20f;
				collector.tutorialManager.enemy.Defense = 1000;
				break;
			case TutorialManager.TutorialChecking.SKILL_ATTACK:
				// In this step the skill button reports through StartSkill instead of the step
				// being polled.
				collector.skillButton.skillActivedHandler = StartSkill;
				collector.skillButton.FilledButton.fillTarget.enabled = false;
				collector.tutorialManager.enemy.TriggerFreezeUnit(false);
				collector.tutorialManager.enemy.Defense = 1000f;
				break;
			case TutorialManager.TutorialChecking.DROP_COINS:
				collector.tutorialManager.enemy.Defense = 0f;
				// The same handler also serves KILL_ENEMY and DROP_MP. It branches on
				// tutorialChecking after the enemy dies.
				collector.tutorialManager.enemy.beforeDeadEvent += EnemyDeadHandler;
				heroTransform = collector.unitManager.SummonedHero.transform.parent;
				enemyTransform = collector.tutorialManager.enemy.transform.parent;
				break;
			case TutorialManager.TutorialChecking.SUMMON_ALLY:
				collector.summonButton.summonHandler = StartSummon;
				break;
			case TutorialManager.TutorialChecking.DROP_MP:
				collector.tutorialManager.enemy.beforeDeadEvent += EnemyDeadHandler;
				collector.tutorialManager.enemy.Defense = 0f;
				break;
			case TutorialManager.TutorialChecking.USE_ITEM:
				collector.tutorialManager.setArrowPoint(false);
				collector.slotItemButton.slotItemHandler = SlotItemHandler;
				break;
			case TutorialManager.TutorialChecking.MP_LEVEL_UP:
				// RequireMP is set to 30, the same amount SlotItemHandler grants in the USE_ITEM
				// step.
				collector.mpGenerator.RequireMP = 30d;
				collector.mpButton.mpLevelUpHandler = MpLevelUp;
				collector.mpButton.AllowPass = true;
				break;
			case TutorialManager.TutorialChecking.DESTROY_PORTA:
				collector.tutorialManager.setupSkill();
				collector.summonButton.DisableButton(false);
				collector.unitManager.EnemyPortal.Defense = 0f;
				// Before the death handler is attached, the enemy portal is reset to 100 of 100 Hp
				// with Defense 0.
				collector.unitManager.EnemyPortal.MaxHp = 100f;
				collector.unitManager.EnemyPortal.Hp = 100f;
				collector.unitManager.EnemyPortal.unitDeadEvent += PortaDestroyHandler;
				break;
			}
		}
		
		/// <summary>
		/// Called through beforeDeadEvent, so the enemy's transform can still be read here. It
		/// unsubscribes first so a second death notice does nothing.
		/// </summary>
		private void EnemyDeadHandler(object sender){
			Character character =  (Character)sender;
			enemyPosX = character.transform.parent.localPosition.x;
			character.beforeDeadEvent-=EnemyDeadHandler;
			switch( tutorialChecking ){
			case TutorialManager.TutorialChecking.KILL_ENEMY:
				break;
			case TutorialManager.TutorialChecking.DROP_COINS:
				collector.skillButton.FilledButton.fillTarget.enabled = true;
				collector.skillButton.DisableButton(true);
				// The coins land where the enemy died. The next enemy, "T02", spawns 5 units
				// beyond that spot with Defense 1000.
				collector.tutorialManager.AddItem("Coins", new Vector3(enemyPosX,0.08f,-2f));
				collector.tutorialManager.AddEnemy("T02", new Vector3(enemyPosX + 5f, 0.08f, 35f));
				collector.tutorialManager.enemy.Defense = 1000;
				break;
			case TutorialManager.TutorialChecking.DROP_MP:
				collector.tutorialManager.AddItem("CI07_MPPotion", new Vector3(enemyPosX,0.08f,-2f));
				break;
			}
			Fsm.Event(sendEvent);
		}
		
		/// <summary>
		/// The same pattern as EnemyDeadHandler, but for the portal's unitDeadEvent, with no item
		/// drop.
		/// </summary>
		private void PortaDestroyHandler(object sender){
			Character character =  (Character)sender;
			enemyPosX = character.transform.parent.localPosition.x;
			character.unitDeadEvent-=PortaDestroyHandler;
			Fsm.Event(sendEvent);
		}
		
		private void ItemPicked(Item sender){
			// Turns the slot button into a demo button for the MP potion, so the next step can ask
			// the player to use it.
			Definition definition = Manager.ItemConfig.GetDefinitionByInternalKey("CI07_MPPotion");
			collector.slotItemButton.gameObject.active = true;
			collector.slotItemButton.demoItem = true;
			collector.slotItemButton.SetupButton(definition);
			collector.slotItemButton.DisableButton(false);
			Fsm.Event(sendEvent);
		}
		
		private void SlotItemHandler(string key){
			collector.tutorialManager.showPointer(string.Empty);
			// Clearing the handler before sending the event means repeated presses cannot raise
			// the event again.
			collector.slotItemButton.slotItemHandler = null;
			collector.slotItemButton.LockButton();
			collector.itemPanel.OnReleaseItemButton();
			
			// Adds the potion's 30 MP straight to the static PlayerMP.
			MPGenerator.PlayerMP += 30f;
			Fsm.Event(sendEvent);
		}
		
		private void MpLevelUp(){
			collector.tutorialManager.showPointer(string.Empty);
			// The null check lets the step finish even without an MP generator.
			if( collector.mpGenerator != null ){
				collector.mpGenerator.TriggerTimer = true;
			}
			collector.mpButton.mpLevelUpHandler = null;
			Fsm.Event(sendEvent);
		}
		
		private void StartSkill(int spIdx){
			collector.tutorialManager.showPointer(string.Empty);
			collector.tutorialManager.setArrowPoint(false);
			collector.skillButton.skillActivedHandler = null;
			collector.tutorialManager.setupSkill();
			Fsm.Event(sendEvent);
		}
		
		private void StartSummon(GameObject ally){
			collector.tutorialManager.showPointer(string.Empty);
			collector.summonButton.DisableButton(true);
			collector.tutorialManager.setArrowPoint(false);
			// The summoned unit becomes the tutorial ally with Defense 1000, and the camera
			// follows it.
			collector.tutorialManager.SetAlly(ally);
			collector.tutorialManager.ally.Defense = 1000f;
			collector.cameraMove.ChangeTarget(ally);
			collector.summonButton.summonHandler = null;
			Fsm.Event(sendEvent);
		}
    }
}

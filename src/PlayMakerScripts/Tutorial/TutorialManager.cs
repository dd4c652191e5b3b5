using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using System.Globalization;

// The in-game tutorial. The opening and the options enable it before they load the battle: from then on it is kept over
// scene loads until it finds a TutorialObjectCollector, and it takes that scene's tutorial state machine (the
// PlayMakerFSM beside the collector). Each state without actions is a talk: the next section of the InGame tutorial steps
// shows in the Tutorial popup (DialogPopup); when the section closes, its last step's pointer ("UI:<object name>") and
// arrow ("Point:x,y") show and the machine hears NEXT. The checking states (TutorialCheckingControl) bring the enemies and
// items through it and hide the hints. It goes when the tutorial ends or its scene is left.
public class TutorialManager : MonoBehaviour
{
	public enum TutorialChecking
	{
		NONE, HERO_MOVE, ENEMY_COMING, KILL_ENEMY, ENEMY_ATTACK, SKILL_ATTACK, DROP_COINS,
		SUMMON_ALLY, DROP_MP, PICK_ITEM, USE_ITEM, MP_LEVEL_UP, DESTROY_PORTA
	}

	private const string EVENT_NEXT = "NEXT";

	public int tutorialSection;
	public Character enemy;
	public Character ally;
	public GameObject dropItem;
	public UISprite pointer;
	public UISprite arrow;

	private TutorialObjectCollector collector;
	private PlayMakerFSM fsm;
	private FsmState lastState;
	private Definition lastStep;

	private void OnEnable()
	{
		// Set on each enable, so the manager survives the scene load into the battle.
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (collector == null)
		{
			// Unity's == reports a destroyed collector as null while the reference is still held,
			// so this branch means the tutorial scene was left and the manager removes itself.
			if ((object)collector != null)
			{
				Destroy(gameObject);
				return;
			}
			// Searched each frame until a scene with a collector loads.
			collector = FindObjectOfType<TutorialObjectCollector>();
			if (collector == null)
			{
				return;
			}
			collector.tutorialManager = this;
			fsm = collector.GetComponent<PlayMakerFSM>();
		}
		FsmState state = fsm.Fsm.ActiveState;
		if (state != lastState)
		{
			lastState = state;
			// Only action-less states are talks. Each one entered adds one to tutorialSection, so
			// sections follow the order the machine enters talk states.
			if (state != null && state.Actions.Count == 0)
			{
				ShowSection();
			}
		}
	}

	private void ShowSection()
	{
		tutorialSection++;
		ArrayList steps = Manager.TutorialConfig.GetTutorialListBySection(TutorialType.InGame, tutorialSection.ToString());
		// The section must have at least one step, or this index throws.
		lastStep = (Definition)steps[steps.Count - 1];
		Definition def = new Definition(((int)PopupType.Tutorial).ToString());
		def.AttributeMap = Utils.Hash("tutorialType", ((int)TutorialType.InGame).ToString(), "Section", tutorialSection.ToString());
		Manager.PopupManager.ShowPopup(PopupType.Tutorial, SectionResponse, null, def);
	}

	private void SectionResponse(PopupResponse response)
	{
		// Only Close carries on; any other response leaves the machine waiting in the talk state.
		if (response != PopupResponse.Close)
		{
			return;
		}
		if (lastStep.AttributeMap["pointerPosition"] != null)
		{
			// Takes the text after the first ':', e.g. "UI:Btn" gives "Btn"; an empty name hides
			// the pointer.
			showPointer(lastStep.GetAttributeValue("pointerPosition").Split(':')[1]);
		}
		if (lastStep.AttributeMap["arrowPosition"] != null)
		{
			// "Point:120,-40" gives local position (120, -40, 0); the numbers are parsed
			// culture-invariant.
			string[] xy = lastStep.GetAttributeValue("arrowPosition").Split(':')[1].Split(',');
			arrow.transform.localPosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
			setArrowPoint(true);
		}
		// NEXT goes only after the pointer and arrow are placed, so the next state sees them set.
		fsm.SendEvent(EVENT_NEXT);
	}

	public void AddEnemy(string armyKey, Vector3 position)
	{
		enemy = collector.unitManager.UnitSpawn(armyKey, position, UnitOwner.Enemy).GetComponentInChildren<Character>();
	}

	// Drops the item at the position (its floor is there); dropItem is null again once it is picked or gone.
	public void AddItem(string itemKey, Vector3 position)
	{
		dropItem = collector.unitManager.GetComponent<DropItemsManager>().LoadItem(Manager.ItemConfig.GetDefinitionByInternalKey(itemKey));
		dropItem.transform.position = position;
		dropItem.GetComponent<Item>().FloorHeight = position.y;
	}

	public void SetAlly(GameObject go)
	{
		ally = go.GetComponentInChildren<Character>();
	}

	public void setArrowPoint(bool show)
	{
		arrow.enabled = show;
	}

	// Points at the scene object of that name; an empty name hides the pointer.
	public void showPointer(string name)
	{
		pointer.enabled = name.Length > 0;
		if (pointer.enabled)
		{
			// The name must belong to an active scene object for GameObject.Find to return it.
			pointer.transform.position = GameObject.Find(name).transform.position;
		}
	}

	// The skill button back as in battle: enabled, its cool-down shown.
	public void setupSkill()
	{
		collector.skillButton.FilledButton.fillTarget.enabled = true;
		collector.skillButton.DisableButton(false);
	}

	public void EndTutorial()
	{
		Destroy(gameObject);
	}
}

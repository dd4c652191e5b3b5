/*
 * Builds the tutorial battle from BattleScene's text, with tutorial mode on, the wave resolver off
 * and MP starting at 15, and adds the Parts objects. It then wires a PlayMakerFSM in code: Load, a
 * talk before each check and after the last one, and End. StartTutorial enables the
 * TutorialManager prefab and loads PlayGame before it builds the scene. The main test alternates
 * Talk, which clicks through DialogPopups, with the action each check waits for, asserting the FSM
 * state, the camera target and which buttons are locked. The other tests cover where End and
 * GAME_OVER lead, and the battle buttons on their own.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using Checking = TutorialManager.TutorialChecking;

// The tutorial scene (the battle scene in tutorial mode, with the tutorial's buttons and its state machine beside
// the TutorialObjectCollector) run by the TutorialManager through every check to the end, and where the end leads.
public class TutorialTest : GameTest
{
	/// <summary>
	/// State names are these enum names, so Talk(i+1) comes before Steps[i] and Talk13 follows
	/// DESTROY_PORTA.
	/// </summary>
	static readonly Checking[] Steps = { Checking.HERO_MOVE, Checking.ENEMY_COMING, Checking.KILL_ENEMY, Checking.ENEMY_ATTACK,
		Checking.SKILL_ATTACK, Checking.DROP_COINS, Checking.SUMMON_ALLY, Checking.DROP_MP, Checking.PICK_ITEM, Checking.USE_ITEM,
		Checking.MP_LEVEL_UP, Checking.DESTROY_PORTA };

	/// <summary>
	/// The collector gathers the buttons and objects the checks use; the item slot starts inactive.
	/// </summary>
	const string Parts = @"	Lesson
		+TutorialObjectCollector unitManager=@GameCore mpGenerator=@GameCore cameraMove=@Camera moveLeft=@UI/Left moveRight=@UI/Right mpButton=@MP skillButton=@Skill summonButton=@UI/SummonControl/Slot2 slotItemButton=@Items/ItemSlot itemPanel=@Items
		+PlayMakerFSM
	Camera
		+CameraMove
	MP
		+BoxCollider
		+MPButton mpGenerator=@GameCore allowPass=false
	Skill
		+BoxCollider
		+UISprite
		+UIFilledButton
		+SkillButton unitManager=@GameCore
		Fill
			+UIFilledSprite
	Items
		+ItemPanel slotItemButtons=@Items/ItemSlot
		ItemSlot active=false
			+BoxCollider
			+UISprite
			+SlotItemButton icon=@Items/ItemSlot itemManager=@GameCore
";

	static LoadTutorialStage Load()
	{
		// Each call builds a fresh action, because the Load and GameEnd states each need their
		// own.
		return new LoadTutorialStage { gameCoreObject = new FsmOwnerDefault { gameObject = GameObject.Find("GameCore") }, sendEvent = Event("LOADED") };
	}

	// The scene: a talk (a state without actions) before each check and after the last, then the end; GAME_OVER leads to
	// "GameEnd" from anywhere.
	static GameObject BuildScene()
	{
		// Patches component lines in BattleScene's text, so units and items run in tutorial mode,
		// waves are off, and MP's timer is off at 15.
		GameObject root = Engine.Build(BattleScene.Text().Replace("+UnitManager", "+UnitManager tutorialMode=true")
			.Replace("+ItemManager", "+ItemManager tutorialMode=true").Replace("+WaveResolver", "+WaveResolver enabled=false")
			.Replace("+MPGenerator", "+MPGenerator triggerTimer=false startMP=15") + Parts);
		PlayMakerFSM fsm = GameObject.Find("Lesson").GetComponent<PlayMakerFSM>();
		fsm.AddState("Load", Load()).AddTransition("LOADED", "Talk1");
		// Runs one past the last step: i = 12 makes Talk13, whose NEXT leads to End and which has
		// no check state.
		for (int i = 0; i <= Steps.Length; i++) {
			string next = i < Steps.Length ? Steps[i].ToString() : "End";
			fsm.AddState("Talk" + (i + 1)).AddTransition("NEXT", next).AddTransition("GAME_OVER", "GameEnd");
			if (i < Steps.Length) {
				TutorialCheckingControl check = new TutorialCheckingControl { tutorialChecking = Steps[i], sendEvent = Event("DONE") };
				// Each check's DONE leads to the next talk; for example, HERO_MOVE (Steps[0]) goes
				// to Talk2.
				fsm.AddState(next, check).AddTransition("DONE", "Talk" + (i + 2)).AddTransition("GAME_OVER", "GameEnd");
			}
		}
		fsm.AddState("End", new EndTutorial());
		fsm.AddState("GameEnd", Load());
		BattleScene.Play(root, new SummonControl { tutorialMode = true });
		return root;
	}

	static string State()
	{
		return GameObject.Find("Lesson").GetComponent<PlayMakerFSM>().Fsm.ActiveState.Name;
	}

	// Reads the talk on: Next on each of its steps.
	static void Talk()
	{
		// The popup is looked up once, after one frame. The loop keeps clicking Next, ten frames
		// before each click and two after, until that popup is destroyed; if no popup was found,
		// nothing is clicked.
		Engine.Step();
		for (DialogPopup popup = Object.FindObjectOfType<DialogPopup>(); popup; Engine.Run(2)) {
			Engine.Run(10);
			Click(popup.transform.Find("Box/Next").gameObject);
		}
	}

	static TutorialManager StartTutorial()
	{
		StartGame();
		GameObject manager = (GameObject)Object.Instantiate(Resources.Load("Prefabs/TutorialManager"));
		// The prefab's manager is enabled by hand. Two frames run before the scene is built, and
		// two more after, so the FSM is already at Talk1.
		manager.GetComponent<TutorialManager>().enabled = true;
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Engine.Run(2);
		BuildScene();
		Engine.Run(2);
		return manager.GetComponent<TutorialManager>();
	}

	[Fact]
	public void TheTutorialGoesThroughEveryCheckToTheMap()
	{
		TutorialManager tutorial = StartTutorial();
		UnitManager units = Units();
		Assert.Equal("Talk1", State());
		Talk();
		Assert.Equal("HERO_MOVE", State());
		// At HERO_MOVE the pointer sits on Right and Left's collider is off. Holding Right for 100
		// frames leaves the check open; 20 more frames and the release end it.
		GameObject right = GameObject.Find("UI/Right");
		Assert.True(tutorial.pointer.enabled);
		Assert.Equal(right.transform.position, tutorial.pointer.transform.position);
		Assert.False(GameObject.Find("UI/Left").collider.enabled);
		right.SendMessage("OnPress", true);
		Engine.Run(100);
		Assert.Equal("HERO_MOVE", State());
		Engine.Run(20);
		right.SendMessage("OnPress", false);

		// ENEMY_COMING passes without input: after Talk2 the state is already Talk3, with the
		// camera following the T01 enemy's parent.
		Talk();
		Assert.Equal("Talk3", State());
		CameraMove camera = GameObject.Find("Camera").GetComponent<CameraMove>();
		Assert.Equal(tutorial.enemy.transform.parent, camera.target);
		Assert.Equal("T01", tutorial.enemy.SummonKey);
		Talk();
		// KILL_ENEMY: 1000 damage ends the check, and the camera goes back to the hero.
		tutorial.enemy.DealDamage(1000f);
		Assert.Equal(units.SummonedHero.transform.parent, camera.target);

		Talk();
		Assert.Equal("ENEMY_ATTACK", State());
		// ENEMY_ATTACK waits for the hero to be hit, not for time; after the hit, the hero's
		// Defense is 1000.
		Engine.Run(5);
		Assert.Equal("ENEMY_ATTACK", State());
		units.SummonedHero.DealDamage(10f);
		Engine.Step();
		Assert.Equal(1000f, units.SummonedHero.Defense);

		Talk();
		// SKILL_ATTACK: the skill fill is off, and clicking Skill hides the pointer.
		Assert.False(GameObject.Find("Skill/Fill").GetComponent<UIFilledSprite>().enabled);
		Click(GameObject.Find("Skill"));
		Assert.False(tutorial.pointer.enabled);
		Talk();
		// The enemy is kept in a local before it is hit, because tutorial.enemy becomes T02
		// afterwards. That death locks Skill and leaves a Coins drop.
		Character strong = tutorial.enemy;
		strong.DealDamage(1000f);
		Assert.False(GameObject.Find("Skill").collider.enabled);
		Assert.Equal("T02", tutorial.enemy.SummonKey);
		Assert.Equal("Coins", tutorial.dropItem.GetComponent<Item>().ItemDef.Key);

		Talk();
		Engine.Step();
		// SUMMON_ALLY: the slot summons G01, and the camera follows the new ally.
		Click(GameObject.Find("UI/SummonControl/Slot2"));
		Assert.Equal("G01", tutorial.ally.SummonKey);
		Assert.Equal(tutorial.ally.transform.parent, camera.target);
		Talk();
		// DROP_MP ends with T02's hit. PICK_ITEM then waits for the drop to be clicked; fifty
		// frames alone don't end it.
		tutorial.enemy.DealDamage(1000f);
		Talk();
		Assert.Equal("PICK_ITEM", State());
		Engine.Run(50);
		Assert.Equal("PICK_ITEM", State());
		Click(tutorial.dropItem);
		Engine.Run(2);
		Assert.Equal("Talk10", State());

		Talk();
		// USE_ITEM: the potion lifts PlayerMP to 35 and locks the slot.
		Click(GameObject.Find("Items/ItemSlot"));
		Assert.Equal(35f, MPGenerator.PlayerMP);
		Assert.False(GameObject.Find("Items/ItemSlot").collider.enabled);
		Talk();
		// MP_LEVEL_UP spends 30, taking MP from 35 to 5, and turns the MP timer on.
		Click(GameObject.Find("MP"));
		Assert.Equal(5f, MPGenerator.PlayerMP);
		Assert.True(units.GetComponent<MPGenerator>().TriggerTimer);
		Talk();
		// DESTROY_PORTA: Skill is usable again, and destroying the enemy portal reaches Talk13 at
		// once.
		Assert.True(GameObject.Find("Skill").collider.enabled);
		units.EnemyPortal.DealDamage(1000f);
		Assert.Equal("Talk13", State());

		// The last talk leads to End, which marks the tutorial passed and removes the manager; two
		// frames later MapSelection is open.
		Talk();
		Assert.True(Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial);
		Assert.False(tutorial);
		Engine.Run(2);
		Assert.Equal("MapSelection", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(true, Scene.MapSelection)]
	[InlineData(false, Scene.Option)]
	public void TheEndLeadsBackToTheOptionsOnceTheTutorialWasPassedOrWhenItWasStartedThere(bool passed, Scene from)
	{
		StartGame();
		// Whether the player passed the tutorial and came from MapSelection, or started it from
		// Option, End leads to Option and marks the profile passed.
		Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial = passed;
		Manager.SceneManager.LoadScene(from);
		Manager.SceneManager.LoadScene(Scene.PlayGame);
		// The FSM's only state is End, so it runs as soon as frames do.
		Engine.Build("Lesson\n\t+TutorialObjectCollector tutorialManager=@\n\t+TutorialManager\n\t+PlayMakerFSM").GetComponent<PlayMakerFSM>().AddState("End", new EndTutorial());
		Engine.Run(3);
		Assert.Equal("Option", Application.loadedLevelName);
		Assert.True(Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial);
		Assert.Null(Object.FindObjectOfType<TutorialManager>());
	}

	[Fact]
	public void AGameOverLeavesForTheMapAndTheTutorialGoesWithItsScene()
	{
		TutorialManager tutorial = StartTutorial();
		// GAME_OVER reaches every FSM. The level changes at once, and two frames later the manager
		// is gone while the profile stays unpassed.
		PlayMakerFSM.BroadcastEvent("GAME_OVER");
		Assert.Equal("MapSelection", Application.loadedLevelName);
		Engine.Run(2);
		Assert.False(tutorial);
		Assert.False(Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial);
	}

	// The buttons in battle: the MP button levels the generator up once it may pass and the MP is there; the skill button
	// starts the hero's special attack but not while cooling down; an item slot uses the player's item and locks when
	// none is left.
	[Fact]
	public void TheTutorialsButtonsWorkInBattle()
	{
		StartGame();
		// With active=false stripped, the item slot is active from the start of a normal battle.
		GameObject root = Engine.Build(BattleScene.Text() + Parts.Replace("active=false", ""));
		BattleScene.Play(root, new SummonControl());
		MPGenerator generator = GameObject.Find("GameCore").GetComponent<MPGenerator>();
		generator.TriggerTimer = false;
		// With 40 MP against 30 required, the first click is refused while AllowPass is false. The
		// second click levels up, leaving 10 MP and 3 per second. The third is refused, since 10
		// is under 30.
		generator.RequireMP = 30d;
		MPGenerator.PlayerMP = 40f;
		int calls = 0;
		MPButton mp = GameObject.Find("MP").GetComponent<MPButton>();
		mp.mpLevelUpHandler = delegate { calls++; };
		Click(mp.gameObject);
		mp.AllowPass = true;
		Click(mp.gameObject);
		Click(mp.gameObject);
		Assert.Equal(new float[] { 1, 10, 3 }, new float[] { calls, MPGenerator.PlayerMP, generator.mpPerSecond });

		SkillButton skill = GameObject.Find("Skill").GetComponent<SkillButton>();
		// A one-second cooldown: the second click, ten frames later, lands inside it, so only one
		// activation adds 10 plus index 0, making 11.
		skill.FilledButton.FillDuration = 1f;
		skill.skillActivedHandler = delegate(int index) { calls += 10 + index; };
		Click(skill.gameObject);
		Engine.Run(10);
		Click(skill.gameObject);
		Assert.Equal(11, calls);

		GameObject slot = GameObject.Find("Items/ItemSlot");
		Assert.Equal("icon_mppotion", slot.GetComponent<UISprite>().spriteName);
		// Using the MP potion passes its key to the handler, which adds 100 to make 111. PlayerMP
		// stays at 40, the quantity drops to 0, and the slot locks.
		slot.GetComponent<SlotItemButton>().slotItemHandler = delegate(string key) { calls += key == "CI07_MPPotion" ? 100 : 0; };
		Click(slot);
		Assert.Equal(111, calls);
		Assert.Equal(40f, MPGenerator.PlayerMP);
		Assert.Equal(0, Manager.UserProfileManager.GetSelectedProfile().InGameItemQty["CI07_MPPotion"]);
		Assert.Equal("icon_lock", slot.GetComponent<UISprite>().spriteName);
		Assert.False(slot.collider.enabled);
	}
}

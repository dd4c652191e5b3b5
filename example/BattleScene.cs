using System.Text;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// The battle scene (PlayGame) as its scene file holds it, for a game already started (Prefabs/GameManager) with the
// selected profile's game mode, dungeon and stage. One root "Battle":
//   GameCore     LevelManager, EnvManager, ItemManager, UnitManager, DropItemsManager, WaveResolver, ReviveManager,
//                MPGenerator (Start in this order) and its PlayMakerFSM: "Setup" (SummonSetup) -START-> "Play"
//                (SummonControl, HeroControl) -GAME_OVER-> "GameEnd"
//   Unit/Player, Unit/Enemy, StageBG and StageBGPVP (the map's bounds, x 0..29), ProgressBar, Timer (GameTimer)
//   UI           InGamePanel, HomeAlert, the arrows Left/Right (HeroControlButton), AutoHeroControl (Slot0-1,
//                AutoHeroSummonButton) and SummonControl (Slot2-5, SummonButton)
// Build runs the first frame (units spawn, the summon buttons are set up) and starts the "Play" state; the first wave
// comes 3 s later.
public static class BattleScene
{
	const string Scene = @"Battle
	GameCore
		+LevelManager inGamePanel=@UI/InGamePanel
		+EnvManager
		+ItemManager
		+UnitManager
		+DropItemsManager
		+WaveResolver
		+ReviveManager
		+MPGenerator
		+DataSyncManager enabled=false
		+PlayMakerFSM
	Unit
		Player
		Enemy
	StageBG
		+BoxCollider size=29,10,1 center=14.5,5,0
	StageBGPVP
		+BoxCollider size=29,10,1 center=14.5,5,0
	ProgressBar
		+ProgressBar
		Bar
			+UIFilledSprite
	Timer
		+GameTimer
	UI
		InGamePanel
			+InGamePanel heroIcon=@UI/InGamePanel/Hero enemyHeroIcon=@UI/InGamePanel/Enemy enemyLife=@UI/InGamePanel/Enemy iconPrefab=@UI/InGamePanel/Icon buffItemBackStick=@UI/InGamePanel/Back buffItemBg=@UI/InGamePanel/Back buffParent=@UI/InGamePanel/Buffs timeLeftLabel=@UI/InGamePanel/Time/Label messageLabel=@UI/InGamePanel/Message itemManager=@GameCore levelManager=@GameCore waveResolver=@GameCore
			Hero
				+UISprite
			Enemy
				+UISprite
			Icon active=false
				+UISprite
			Back
				+UISprite
			Buffs
			Time
				Label
					+UILabel
			Message
				+UILabel
		Alert
			+UISprite enabled=false
			+HomeAlert unitManager=@GameCore
		Left
			+BoxCollider
			+HeroControlButton
		Right
			+BoxCollider
			+HeroControlButton isLeftButton=false
";

	public static GameObject Build()
	{
		GameObject root = Engine.Build(Text());
		Play(root, new SummonControl());
		return root;
	}

	// The scene's text, for scenes built on it (the tutorial's).
	public static string Text()
	{
		StringBuilder text = new StringBuilder(Scene);
		for (int i = 0; i < 6; i++) {
			string group = i < 2 ? "AutoHeroControl" : "SummonControl";
			if (i == 0 || i == 2) text.Append("\t\t" + group + "\n");
			string path = "UI/" + group + "/Slot" + i;
			text.Append("\t\t\tSlot" + i + "\n\t\t\t\t+BoxCollider\n\t\t\t\t+UIFilledButton\n");
			text.Append(i < 2 ? "\t\t\t\t+AutoHeroSummonButton tweenBGColor=@" + path + "/Bg" : "\t\t\t\t+SummonButton");
			text.Append(" icon=@" + path + "/Icon\n\t\t\t\tBg\n\t\t\t\t\t+UISprite\n\t\t\t\t\t+TweenColor\n\t\t\t\tIcon\n\t\t\t\t\t+UISprite\n");
			text.Append("\t\t\t\tFill\n\t\t\t\t\t+UIFilledSprite\n\t\t\t\tLabel\n\t\t\t\t\t+UILabel\n");
		}
		return text.ToString();
	}

	// GameCore's machine with that summon control; the first frame runs and the "Play" state starts.
	public static void Play(GameObject root, SummonControl summonControl)
	{
		PlayMakerFSM fsm = root.transform.Find("GameCore").GetComponent<PlayMakerFSM>();
		fsm.AddFloat("summonInterval", 0);
		fsm.AddState("Setup", new SummonSetup()).AddTransition("START", "Play");
		HeroControl heroControl = new HeroControl();
		heroControl.controlButtons = root.GetComponentsInChildren<HeroControlButton>();
		fsm.AddState("Play", summonControl, heroControl).AddTransition("GAME_OVER", "GameEnd");
		fsm.AddState("GameEnd");

		Engine.Step();
		fsm.SendEvent("START");
	}
}

/*
 * Main first climbs parent folders from the executable's directory until one holds src/Assets, and
 * empties the prefs folder so the run starts without earlier saves. It then creates the
 * GameManager and builds the battle, which already runs the first frame and enters "Play". Each
 * loop pass steps one frame, adds newly spawned units of both spawn lists to `seen`, reports and
 * drops those whose Hp fell to 0, taps the Slot2 button once, and prints a status line every 500th
 * frame. The loop ends after 6000 frames or as soon as playerWinLose leaves Normal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The start: the game's PVE battle as Unity would run it. Points the engine stand-in at the game's assets, creates the
// game's persistent manager object (its own start), builds the battle scene's objects, taps a summon button once the MP
// allows, runs frames and prints what happens.
public static class Program
{
	public static void Main(string[] args)
	{
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "src", "Assets"))) root = Path.GetDirectoryName(root);
		Engine.AssetsFolder = Path.Combine(root, "src", "Assets", "Resources");
		Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "game-example");
		// Deleting the folder first gives every run an empty prefs folder.
		if (Directory.Exists(Engine.PrefsFolder)) Directory.Delete(Engine.PrefsFolder, true);
		Engine.Reset();
		UnityEngine.Debug.enabled = false;

		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GameManager"));
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Console.WriteLine("Game " + Manager.Version + ": " + profile.HeroKey + " in dungeon " + profile.CurrentDungeon + ", stage " + profile.CurrentStage + " (level " + Manager.DungeonConfig.GetStageLevel(profile.CurrentDungeon, profile.CurrentStage) + ")");

		// Build has already stepped one frame and sent START, so the first units exist before the
		// loop below.
		BattleScene.Build();
		GameObject core = GameObject.Find("GameCore");
		UnitCounter counter = core.GetComponent<UnitManager>().UnitCounter;
		LevelManager level = core.GetComponent<LevelManager>();
		// Slot2 is the first of the SummonControl slots (Slot2-5) that BattleScene.Text creates.
		GameObject summon = GameObject.Find("Slot2");
		// Units already reported and still alive, keyed as in the spawn lists, so each spawn and
		// each death prints once.
		Dictionary<string, Character> seen = new Dictionary<string, Character>();
		bool tapped = false;
		for (int frame = 0; frame < 6000 && level.playerWinLose == PlayerWinLose.Normal; frame++)
		{
			Engine.Step();
			Report(counter.PlayerSpawnList, "ally", seen);
			Report(counter.EnemySpawnList, "enemy", seen);
			// Iterates over a copy because removing from a Dictionary while enumerating it throws.
			foreach (KeyValuePair<string, Character> unit in new List<KeyValuePair<string, Character>>(seen))
			{
				if (unit.Value.Hp <= 0f)
				{
					Console.WriteLine(Stamp() + unit.Key + " dies");
					seen.Remove(unit.Key);
				}
			}
			// Fires once, only while the button's collider is enabled and MP has reached 10.
			if (!tapped && summon.collider.enabled && MPGenerator.PlayerMP >= 10f)
			{
				Console.WriteLine(Stamp() + "the player taps the first summon button (MP " + MPGenerator.PlayerMP.ToString("F0") + ")");
				// Sends press, release and click in the order a real tap produces them.
				summon.SendMessage("OnPress", true);
				summon.SendMessage("OnPress", false);
				summon.SendMessage("OnClick");
				tapped = true;
			}
			if (Time.frameCount % 500 == 0)
			{
				string lives = "";
				foreach (KeyValuePair<string, Character> unit in seen)
				{
					lives += ", " + unit.Key + " " + unit.Value.Hp.ToString("F0") + " at x " + unit.Value.transform.position.x.ToString("F1");
				}
				Console.WriteLine(Stamp() + "MP " + MPGenerator.PlayerMP.ToString("F0") + "; lives" + lives);
			}
		}
		Console.WriteLine(Stamp() + (level.playerWinLose == PlayerWinLose.Normal ? "the frames ran out, the battle goes on" : "the battle ended: " + level.playerWinLose));
		foreach (Exception e in Engine.Errors) Console.WriteLine("error: " + e.Message);
	}

	/// <summary>
	/// Seconds with two decimals, padded to six characters: 3.5 gives "  3.50 s  ".
	/// </summary>
	static string Stamp()
	{
		return Time.time.ToString("F2").PadLeft(6) + " s  ";
	}

	static void Report(Dictionary<string, Character> units, string side, Dictionary<string, Character> seen)
	{
		foreach (KeyValuePair<string, Character> unit in units)
		{
			// A unit whose Hp is already 0 or less is never added, so a dead unit removed from
			// `seen` is not reported again.
			if (!seen.ContainsKey(unit.Key) && unit.Value.Hp > 0f)
			{
				seen[unit.Key] = unit.Value;
				Console.WriteLine(Stamp() + side + " " + unit.Key + " spawned (life " + unit.Value.Hp + ")");
			}
		}
	}
}

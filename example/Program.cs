using System;
using System.IO;
using UnityEngine;

// The start: points the engine stand-in at the game's assets and runs frames.
public static class Program
{
	public static void Main(string[] args)
	{
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "src", "Assets"))) root = Path.GetDirectoryName(root);
		Engine.AssetsFolder = Path.Combine(root, "src", "Assets", "Resources");
		Engine.Reset();
		Engine.Run(50);
		Console.WriteLine("The engine ran " + Time.frameCount + " frames, " + Time.time.ToString("F1") + " s of game time.");
	}
}

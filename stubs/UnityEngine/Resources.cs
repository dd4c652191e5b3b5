// Stand-in for UnityEngine.Resources: loads from the folder the host sets (Engine.AssetsFolder):
// *.prefab as GameObjects (PrefabLoader's text format), *.txt / *.xml as TextAssets, *.wav as AudioClips.
// A missing asset gives null; an asset is loaded once and the same object is returned after.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] prefabExtensions = { ".prefab" };
		static readonly string[] textExtensions = { ".txt", ".xml" };
		static readonly string[] audioExtensions = { ".wav" };

		internal static void Reset()
		{
			loaded.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (Engine.AssetsFolder == null || path == null) return null;
			List<string> extensions = new List<string>();
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) extensions.AddRange(prefabExtensions);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) extensions.AddRange(textExtensions);
			if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip))) extensions.AddRange(audioExtensions);
			string file = FindFile(path, extensions);
			if (file == null) return null;
			Object asset;
			if (!loaded.TryGetValue(file, out asset)) {
				asset = Read(file);
				asset.name = Path.GetFileNameWithoutExtension(file);
				loaded[file] = asset;
			}
			return asset;
		}

		static Object Read(string file)
		{
			string extension = Path.GetExtension(file).ToLowerInvariant();
			if (Array.IndexOf(prefabExtensions, extension) >= 0) return PrefabLoader.Parse(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file));
			// The .wav file's contents are never read here, unlike Unity, which loads the clip's
			// audio data.
			if (Array.IndexOf(audioExtensions, extension) >= 0) return new AudioClip();
			TextAsset text = new TextAsset();
			text.content = File.ReadAllText(file);
			return text;
		}

		static string FindFile(string path, List<string> extensions)
		{
			string dir = Engine.AssetsFolder;
			string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length - 1; i++) {
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
				if (dir == null) return null;
			}
			if (parts.Length == 0 || !Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			foreach (string extension in extensions) {
				string file = Match(files, parts[parts.Length - 1] + extension);
				if (file != null) return file;
			}
			return null;
		}

		static string Match(string[] entries, string name)
		{
			foreach (string entry in entries) {
				if (Path.GetFileName(entry) == name) return entry;
			}
			foreach (string entry in entries) {
				if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase)) return entry;
			}
			return null;
		}
	}
}

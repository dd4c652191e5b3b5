// Stand-in for NGUI 2.x Localization, with the game's Get(key, languageIndex): the live instance holds the current
// language's texts, read from "key = value" lines of the text asset named after the language.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization live;

	public TextAsset[] languages;
	string language;
	Dictionary<string, string> texts = new Dictionary<string, string>();

	// The scene's instance, or a new one on "_Localization" (kept across level loads).
	public static Localization instance
	{
		get
		{
			if (live == null) new GameObject("_Localization").AddComponent<Localization>();
			return live;
		}
	}

	void Awake()
	{
		if (live != null) return;
		live = this;
		DontDestroyOnLoad(gameObject);
		currentLanguage = PlayerPrefs.GetString("Language", "English");
	}

	// Setting it loads the language (from `languages` by name, else Resources.Load(name)), remembers it in PlayerPrefs
	// "Language" and sends OnLocalize(this) to the scene's objects.
	public string currentLanguage
	{
		get { return language; }
		set
		{
			if (language == value) return;
			TextAsset asset = null;
			if (languages != null) {
				foreach (TextAsset a in languages) {
					if (a != null && a.name == value) asset = a;
				}
			}
			if (asset == null) asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			language = value;
			texts = Read(asset);
			PlayerPrefs.SetString("Language", value);
			foreach (GameObject go in Engine.AllSceneObjects()) {
				go.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// The text of the key in the current language; the key itself when it has none.
	public string Get(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	// The text of the key in languages[languageIndex], without changing the current language.
	public string Get(string key, int languageIndex)
	{
		string text;
		return Read(languages[languageIndex]).TryGetValue(key, out text) ? text : key;
	}

	// "key = value" lines; "//" starts a comment line; "\n" in a value is a line break.
	static Dictionary<string, string> Read(TextAsset asset)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		if (asset == null) return d;
		foreach (string line in asset.text.Split('\n')) {
			int eq = line.IndexOf('=');
			if (eq < 0 || line.StartsWith("//")) continue;
			d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return d;
	}
}

using System.Collections.Generic;
using UnityEngine;

// The heroes' profiles (one each, the selected one in play) and the game's settings, kept in PlayerPrefs.
public class UserProfileManager : MonoBehaviour
{
	private Dictionary<string, UserProfile> profiles = new Dictionary<string, UserProfile>();
	private string lastVersion;
	private List<string> recRewardList;
	private int cachedGems;
	private string cachedMsg;

	// The version the game ran with last time (this run's when none), then this run's version is kept.
	internal void Load()
	{
		// The default is this run's version, so a first run reads as no version change.
		lastVersion = PlayerPrefs.GetString("LastVersion", Manager.Version);
		PlayerPrefs.SetString("LastVersion", Manager.Version);
		string rewards = PlayerPrefs.GetString("RecRewardList", "");
		// An empty string gives an empty list. Without this check, Split would give one "" entry.
		recRewardList = rewards.Length == 0 ? new List<string>() : new List<string>(rewards.Split(','));
	}

	public PVPProfile EnemyProfile { get; set; }

	public string LastVersion
	{
		get { return lastVersion; }
	}

	public List<string> RecRewardList
	{
		get { return recRewardList; }
	}

	public GameLanguage CurrentLanguage
	{
		// Enum.Parse throws if the stored text is not a GameLanguage name.
		get { return (GameLanguage)System.Enum.Parse(typeof(GameLanguage), PlayerPrefs.GetString("CurrentLanguage", "English")); }
		set { PlayerPrefs.SetString("CurrentLanguage", value.ToString()); }
	}

	public float SoundEffectVolume
	{
		get { return PlayerPrefs.GetFloat("SoundEffectVolume", 1f); }
		set { PlayerPrefs.SetFloat("SoundEffectVolume", value); }
	}

	public float BackgroundMusicVolume
	{
		get { return PlayerPrefs.GetFloat("BackgroundMusicVolume", 1f); }
		set { PlayerPrefs.SetFloat("BackgroundMusicVolume", value); }
	}

	// The chance that the rating prompt shows; 0 never again.
	public float RatingPopupPercentage
	{
		get { return PlayerPrefs.GetFloat("RatingPopupPercentage", 1f); }
		set { PlayerPrefs.SetFloat("RatingPopupPercentage", value); }
	}

	public bool ReceivedWelcomeGift
	{
		// Any stored value other than 1 reads as false.
		get { return PlayerPrefs.GetInt("ReceivedWelcomeGift", 0) == 1; }
		set { PlayerPrefs.SetInt("ReceivedWelcomeGift", value ? 1 : 0); }
	}

	// Gems credited by the store's messages, waiting to be shown with their message.
	public int CachedGems
	{
		get { return cachedGems; }
		set { cachedGems = value; }
	}

	public string CachedMsg
	{
		get { return cachedMsg; }
		set { cachedMsg = value; }
	}

	public string GetSelectedHero()
	{
		// "Hero1" is used until a hero has been chosen.
		return PlayerPrefs.GetString("SelectedHero", "Hero1");
	}

	public void SetSelectedHero(string heroKey)
	{
		PlayerPrefs.SetString("SelectedHero", heroKey);
	}

	public UserProfile GetSelectedProfile()
	{
		return GetProfile(GetSelectedHero());
	}

	public void RestoreDefaultProfile(string heroKey)
	{
		GetProfile(heroKey).RestoreDefault();
	}

	// "<HeroKey>_<key>": the level that hero's profile owns of the hero itself or of a unit ("-1" not owned); null for other keys.
	public string GetKeyPairConfig(string key)
	{
		// The key is split at the first '_' only. For example, "Hero1_Unit_A" looks up unit
		// "Unit_A" in Hero1's profile.
		int split = key.IndexOf('_');
		if (split < 0)
		{
			return null;
		}
		ObjectLevelDefinition level = GetProfile(key.Substring(0, split)).GetCurrectLevel(Manager.ArmyUnitConfig, key.Substring(split + 1));
		return level == null ? null : level.LevelNum;
	}

	/// <summary>
	/// Profiles are made on first use, one per hero key, and kept for the run. Every caller gets
	/// the same object, so changes made through one caller are seen by all.
	/// </summary>
	private UserProfile GetProfile(string heroKey)
	{
		UserProfile profile;
		if (!profiles.TryGetValue(heroKey, out profile))
		{
			profile = new UserProfile(heroKey);
			profiles[heroKey] = profile;
		}
		return profile;
	}
}

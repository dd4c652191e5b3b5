// Where the game's scripts find its live configurations and managers; the start (GameManager) sets them.
public static class Manager
{
	/// <summary>
	/// The store a build targets; GameManager's serialized choice becomes CurrentStore as its
	/// member name.
	/// </summary>
	public enum Store
	{
		Google,
		Amazon
	}

	/// <summary>
	/// Each setter is internal, so only code in this assembly can assign it. Every property stays
	/// null until GameManager's Awake has run.
	/// </summary>
	public static string Version { get; internal set; }
	public static string CurrentStore { get; internal set; }
	public static ArmyUnitConfiguration ArmyUnitConfig { get; internal set; }
	public static EnvUnitConfiguration EnvUnitConfig { get; internal set; }
	public static LevelConfiguration LevelConfig { get; internal set; }
	public static DungeonConfiguration DungeonConfig { get; internal set; }
	public static ItemConfiguration ItemConfig { get; internal set; }
	public static SpecialAttackConfiguration SpConfig { get; internal set; }
	public static TutorialConfiguration TutorialConfig { get; internal set; }
	/// <summary>
	/// GameConfig, GiftConfig and PackageConfig share the plain Configuration type and differ only
	/// in the resource path each is loaded from.
	/// </summary>
	public static Configuration GameConfig { get; internal set; }
	public static Configuration GiftConfig { get; internal set; }
	public static Configuration PackageConfig { get; internal set; }
	/// <summary>
	/// The managers here are components of GameManager's persistent object, looked up once in its
	/// Awake.
	/// </summary>
	public static UserProfileManager UserProfileManager { get; internal set; }
	public static PopupManager PopupManager { get; internal set; }
	public static SceneManager SceneManager { get; internal set; }
	public static AudioManager Audio { get; internal set; }
	public static M2Wrapper M2Wrapper { get; internal set; }
	public static UpgradeManager UpgradeManager { get; internal set; }
	public static DailyRewardManager DailyRewardManager { get; internal set; }
	public static NetworkEventManager NetworkEventManager { get; internal set; }
	public static PhotonNetworkManager PhotonNetworkManager { get; internal set; }
	/// <summary>
	/// Unlike the others, these two are plain objects created in GameManager's Awake.
	/// </summary>
	public static RequestManager RequestManager { get; internal set; }
	public static ResponseManager ResponseManager { get; internal set; }
}

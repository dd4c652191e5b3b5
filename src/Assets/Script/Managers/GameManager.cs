/*
 * Awake, on an object kept across scene loads, publishes the serialized version and store and
 * builds each configuration from its resource path. It then stores the manager components that sit
 * beside it, plus new request and response managers, in Manager's static properties. Order
 * matters: the level configuration needs the army unit configuration already built.
 */
using UnityEngine;

// The game's start, on its persistent object (Prefabs/GameManager): loads the configurations and sets up the managers
// on Manager before any scene script asks for them.
public class GameManager : MonoBehaviour
{
	[SerializeField]
	private string version;
	[SerializeField]
	private Manager.Store store;

	private void Awake()
	{
		// Kept alive across loads, so the components stored in Manager below survive
		// Application.LoadLevel.
		DontDestroyOnLoad(gameObject);
		Manager.Version = version;
		// The enum member's name, e.g. Store.Amazon gives "Amazon".
		Manager.CurrentStore = store.ToString();
		Manager.ArmyUnitConfig = new ArmyUnitConfiguration("Config/ArmyUnit");
		Manager.EnvUnitConfig = new EnvUnitConfiguration("Config/EnvUnit");
		// Must come after ArmyUnitConfig is set, since the level configuration is handed it.
		Manager.LevelConfig = new LevelConfiguration("Config/Level", Manager.ArmyUnitConfig);
		Manager.DungeonConfig = new DungeonConfiguration("Config/Dungeon");
		Manager.ItemConfig = new ItemConfiguration("Config/Item");
		Manager.SpConfig = new SpecialAttackConfiguration("Config/SpecialAttack");
		Manager.TutorialConfig = new TutorialConfiguration("Config/Tutorial");
		Manager.GameConfig = new Configuration("Config/Game");
		Manager.GiftConfig = new Configuration("Config/Gift");
		Manager.PackageConfig = new Configuration("Config/Package");
		Manager.UserProfileManager = GetComponent<UserProfileManager>();
		// The profiles are loaded right away, before the other managers are looked up.
		Manager.UserProfileManager.Load();
		Manager.PopupManager = GetComponent<PopupManager>();
		Manager.SceneManager = GetComponent<SceneManager>();
		Manager.Audio = GetComponent<AudioManager>();
		Manager.M2Wrapper = GetComponent<M2Wrapper>();
		Manager.DailyRewardManager = GetComponent<DailyRewardManager>();
		Manager.NetworkEventManager = GetComponent<NetworkEventManager>();
		Manager.UpgradeManager = GetComponent<UpgradeManager>();
		Manager.PhotonNetworkManager = GetComponent<PhotonNetworkManager>();
		// Plain objects, not components of this object.
		Manager.RequestManager = new RequestManager();
		Manager.ResponseManager = new ResponseManager();
	}
}

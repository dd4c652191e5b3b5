/*
 * Spawns, tracks and configures every unit of a battle for both sides, and works out win, lose or
 * draw from unit deaths. Start reads the selected profile, fills a prefab cache, then places the
 * home portal, the hero and the units for the current game mode. Every spawn ends in the
 * four-argument UnitSpawn, which instantiates the prefab, configures its Character, registers it
 * with unitCounter and subscribes UnitDead. UnitDead updates the counter and playerWinLose and
 * raises winLoseHandler. In PVP, HandleRequestSummonUnit checks network summon requests against
 * the enemy profile before spawning. The spawn methods rely on fields that Start assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class UnitManager : MonoBehaviour {
    /// <summary>
    /// Resources.Load folder for enemy prefabs, used only for enemies in PVE; every other path is
    /// built under RESOURCE_ARMY_DIR.
    /// </summary>
    public const string RESOURCE_ENEMY_DIR = "Prefabs/Creatures/Enemies/Units/";
    public const string RESOURCE_ARMY_DIR = "Prefabs/Creatures/Allies/Units/";

    /// <summary>
    /// Used as the hash key for the hero in the HeroSummon item event.
    /// </summary>
    public const string RESOURCE_HERO_NAME = "Hero";
    public const string RESOURCE_CREATURE_NAME = "Creature";
    public const string RESOURCE_SUMMON_HERO_NAME = "Warrior";

    /// <summary>
    /// The portal keys are also passed as spawn names, so UnitDead can recognise a portal death by
    /// comparing SummonName.
    /// </summary>
    public const string KEY_PORTALA = "PortalA";
    public const string KEY_PORTALB = "U01";
    /// <summary>
    /// X coordinates where GetNextSpawnPosition places new enemy and player units.
    /// </summary>
    public const float ENEMY_SPAWN_X_POINT = 26.5f;
    public const float ARMY_SPAWN_X_POINT = 1.5f;

    /// <summary>
    /// Upper bound of the random offset added to a lane's y, so units in one lane don't sit on
    /// exactly the same line.
    /// </summary>
    private const float LANES_DIFF = 0.1f;

    /// <summary>
    /// Keys of the PVP summon request hashtable that HandleRequestSummonUnit requires to be
    /// present.
    /// </summary>
    private const int PARAM_CODE_USER_ID = 0;
    private const int PARAM_CODE_ARMY_SLOT_INDEX = 2;
    private const int PARAM_CODE_COOL_DOWN_SLOT_INDEX = 3;
    private const int PARAM_CODE_POSITION = 4;

    /// <summary>
    /// Created in Start from SUMMON_HERO_KEY; holds both sides' spawn lists and counts, which
    /// names, positions and win checks read.
    /// </summary>
    private UnitCounter unitCounter;

    /// <summary>
    /// Assigned only on the PVP host in SetupPVP, so UnitDead checks it for null before syncing.
    /// </summary>
    private DataSyncManager dataSyncManager;

    private ProgressBar progressBar;
    private EnvManager envManager;
    private DropItemsManager dropItemManager;
    private ItemManager itemManager;
    private WaveResolver waveResolver;

    private UserProfile userProfile;

    //CachedRequest 
    private Dictionary<string, Object> preloadedUnit;


    /// <summary>
    /// Scene parents for spawned objects; UnitSpawn puts each new unit under the one for its owner.
    /// </summary>
    private GameObject playerObjectParent, enemyObjectParent;

    //HeroSummonning info
    private PlayerWinLose playerWinLose;
    /// <summary>
    /// Once true, Start skips all initial spawning; it is also exposed through IsSummonedHero.
    /// </summary>
    private bool isSummonedFinish;
    private Hero summonedHero;
    private Hero summonedEnemyHero;
    /// <summary>
    /// Read by HeroSpawn when configuring a hero, so it must be assigned with the right profile's
    /// SP list before each HeroSpawn call.
    /// </summary>
    private List<string> heroEquirpSP;

    /// <summary>
    /// Taken from the profile's selected army; UnitPreload caches a prefab for each entry except
    /// "Lock".
    /// </summary>
    private List<string> availableSummonList;

    private Character homePortal, enemyPortal;


    /// <summary>
    /// When set in PVE, the configured pre-placed player army is not spawned.
    /// </summary>
    public bool tutorialMode;

    /// <summary>
    /// Raised directly at the end of every UnitDead call.
    /// </summary>
    public event WinLoseHandler winLoseHandler;
    /// <summary>
    /// Raised on game start and on every hero and unit spawn; Start subscribes ItemManager before
    /// anything is spawned.
    /// </summary>
    public event ItemEventHandler itemEventHandler;

    public UnitCounter UnitCounter
    {
        get
        {
            return unitCounter;
        }
        set
        {
            unitCounter = value;
        }
    }

    public bool IsSummonedHero
    {
        get
        {
            return isSummonedFinish;
        }
        set
        {
            isSummonedFinish = value;
        }
    }

    public Hero SummonedHero
    {
        get
        {
            return summonedHero;
        }
        set
        {
            summonedHero = value;
        }

    }

    public Hero SummonedEnemyHero
    {
        get
        {
            return summonedEnemyHero;
        }
        set
        {
            summonedEnemyHero = value;
        }
    }

    public List<string> AvailableSummonList
    {
        get
        {
            return availableSummonList;
        }
        set
        {
            availableSummonList = value;
        }
    }

    public Character HomePortal
    {
        get
        {
            return homePortal;
        }
        set
        {
            this.homePortal = value;
        }
    }

    public Character EnemyPortal
    {
        get { return this.enemyPortal; }
        set { this.enemyPortal = value; }
    }

    public ProgressBar ProgressBar
    {
        get
        {
            return progressBar;
        }
        set
        {
            progressBar = value;
        }
    }

    /// <summary>
    /// Passed to the UnitCounter constructor in Start.
    /// </summary>
    private string[] SUMMON_HERO_KEY = {"B01", "B02", "B03"};

    /// <summary>
    /// Base y for each lane, indexed by the integer value of the Lanes enum, so only lane values 0
    /// to 2 are valid.
    /// </summary>
    private float[] LANES_Position = { 0.01f, 0.15f, 0.35f };

	/// <summary>
	/// Looks up sibling components, creates the counter and reads the profile, then, only on the
	/// first run, preloads prefabs and spawns the starting units for the game mode. The order
	/// matters: unitCounter, userProfile and preloadedUnit must exist before the first UnitSpawn.
	/// </summary>
	public void Start () {
        GameObject progressBarObj = GameObject.Find("ProgressBar");
        if (progressBarObj)
        {
            progressBar = progressBarObj.GetComponent<ProgressBar>();
        }
        envManager = this.GetComponent<EnvManager>();
        waveResolver = this.GetComponent<WaveResolver>();
        dropItemManager = this.GetComponent<DropItemsManager>();

        itemManager = this.GetComponent<ItemManager>();
        // Must come before any spawn, because HeroSpawn and UnitSpawn invoke itemEventHandler.
        itemEventHandler += itemManager.ItemEventListener;

        // Used to hook the revive process onto the home portal and the hero before they die.
        ReviveManager reviveManager = this.GetComponent<ReviveManager>();

        playerObjectParent = GameObject.Find("Unit/Player");
        enemyObjectParent = GameObject.Find("Unit/Enemy");
        // Every spawn registers its Character here, so the counter has to exist before the first
        // spawn.
        unitCounter = new UnitCounter(SUMMON_HERO_KEY);

        userProfile = Manager.UserProfileManager.GetSelectedProfile();
        availableSummonList = userProfile.SelectedArmy;

        //if Not summoned even a HERO GAMEOBJECT
        if (!isSummonedFinish)
        {
            // UnitSpawn queries preloadedUnit on every call, so the cache is built before anything
            // is spawned.
            UnitPreload();

            //Summon HomePortal unit first
            Definition unitDef;
            unitDef = Manager.EnvUnitConfig.GetDefinitionByInternalKey(KEY_PORTALA);
            
            // set x=1.75f because scenSize is biger than normal
            homePortal = (UnitSpawn(KEY_PORTALA, unitDef, new Vector3(1.75f, 0, 2500), UnitOwner.Player)).GetComponentInChildren<Character>();
            // Marks the home portal as a main unit, as HeroSpawn does for heroes.
            homePortal.isMainUnit = true;
            homePortal.beforeDeadEvent += reviveManager.StartReviveProcess;

            //Summon Hero
            heroEquirpSP = userProfile.SelectedSP;
            // The hero's definition comes from ArmyUnitConfig under this key.
            string heroKeySelect = userProfile.HeroKey; //Get form profile

            // heroEquirpSP was set just above, so the hero is configured with the player's own SP.
            summonedHero = HeroSpawn(heroKeySelect, new Vector3(UnitManager.ARMY_SPAWN_X_POINT, 0, 0));
            summonedHero.beforeDeadEvent += reviveManager.StartReviveProcess;

            //Summon soldier unit
            switch (userProfile.GameMode)
            {
                case GamePlayMode.PVE:
                    if (!tutorialMode)
                    {
                        ArrayList envUnitList = Manager.EnvUnitConfig.EnvUnitList;
                        for (int index = 0; index < envUnitList.Count; index++)
                        {
                            unitDef = (Definition)envUnitList[index];
                            // Army entries whose level is "-1" are not placed.
                            if (userProfile.AllArmyLevel[unitDef.Key].LevelNum != "-1")
                            {
                                // summonCount says how many copies to place; copy j reads
                                // attribute "spawnPosXY" plus j+1 with two digits, for example
                                // "spawnPosXY01" for j=0, as "x,y" parsed with invariant culture.
                                int summonCount = int.Parse(unitDef.GetAttributeValue("summonCount"));

                                Definition summonPositionDef = (Definition)unitDef.ChildObjectMap["spawnPos"];

                                for (int j = 0; j < summonCount; j++)
                                {
                                    string[] xy = ((string)summonPositionDef.AttributeMap["spawnPosXY" + (j + 1).ToString("00")]).Split(',');
                                    float x = float.Parse(xy[0], CultureInfo.InvariantCulture);
                                    float y = float.Parse(xy[1], CultureInfo.InvariantCulture);
                                    // Gives each pre-placed unit its own z from unit index and
                                    // copy number, for example index 2 and copy 1 give 8000 + 20 +
                                    // 1 = 8021.
                                    float z = 8000 + (index * 10) + j;

                                    Vector3 position = new Vector3(x, y, z);
                                    // GetNextSummonUnitName supplies a name not yet in the
                                    // player's spawn list.
                                    UnitSpawn(GetNextSummonUnitName(UnitOwner.Player, unitDef.Key), unitDef, position, UnitOwner.Player);
                                }
                            }

                        }
                    }
                    //Summon enemy unit
                    unitDef = Manager.EnvUnitConfig.GetDefinitionByInternalKey(KEY_PORTALB);
                    // Spawned with KEY_PORTALB as its name, so UnitSpawn configures it with the
                    // dungeon level and UnitDead treats its death as a win.
                    enemyPortal = (UnitSpawn(KEY_PORTALB, unitDef, new Vector3(25, 3), UnitOwner.Enemy)).GetComponentInChildren<Character>();
                    break;
                case GamePlayMode.PVP:

                    // Sets up the enemy side before this manager starts listening for network
                    // summon requests.
                    SetupPVP();

                    // Incoming custom network events are passed to HandleRequestSummonUnit, which
                    // filters for summon requests.
                    Manager.PhotonNetworkManager.CustomEventHandler += HandleRequestSummonUnit;

                    break;
                case GamePlayMode.FakePVP:
                    // The enemy portal is spawned with the home portal's position mirrored to the
                    // other side and its spawn name, which UnitDead counts as a win when an
                    // enemy-owned unit dies under it.
                    unitDef = Manager.EnvUnitConfig.GetDefinitionByInternalKey(KEY_PORTALA);
                    // set x=1.75f because scenSize is biger than normal
                    UnitSpawn(KEY_PORTALA, unitDef, envManager.ConvertPositionToOtherSide(UnitOwner.Player, new Vector3(1.75f, 0, 2500)), UnitOwner.Enemy);
                    // Waves are turned off because the enemy side comes from a profile and not
                    // from waves.
                    waveResolver.enabled = false;

                    //Use fake profile
                    PVPProfile enemyProfile = Manager.UserProfileManager.EnemyProfile;

                    // heroEquirpSP is switched to the enemy's SP before spawning the enemy hero.
                    heroEquirpSP = enemyProfile.SelectedSP;
                    summonedEnemyHero = HeroSpawn(enemyProfile.HeroKey, envManager.ConvertPositionToOtherSide(UnitOwner.Player, new Vector3(ARMY_SPAWN_X_POINT, 0, 1)), UnitOwner.Enemy);
                    
                    break;
            }


            // Prevents a second initial spawn if Start runs again.
            isSummonedFinish = true;
            Debug.Log("Finish load UnitManager ");
        }

        // Raised on every Start, whether or not the initial spawn ran.
        itemEventHandler(GameEventType.GameStart, this, null);
    }

    /// <summary>
    /// Spawns the mirrored enemy portal and the enemy hero from EnemyProfile, then wires network
    /// handlers by role. The host drives the enemy hero from move requests and enables
    /// DataSyncManager. A client stops syncing its own hero's position, handles responses and adds
    /// DataSyncManagerClient. It reads summonedHero, so it has to run after the player hero is
    /// spawned.
    /// </summary>
    private void SetupPVP()
    {
        Definition unitDef = Manager.EnvUnitConfig.GetDefinitionByInternalKey(KEY_PORTALA);

        unitDef = Manager.EnvUnitConfig.GetDefinitionByInternalKey(KEY_PORTALA);

        UnitSpawn(KEY_PORTALA, unitDef, envManager.ConvertPositionToOtherSide(UnitOwner.Player, new Vector3(1.75f, 0, 2500)), UnitOwner.Enemy);
        waveResolver.enabled = false;

        //Use fake profile
        PVPProfile enemyProfile = Manager.UserProfileManager.EnemyProfile;
   
        heroEquirpSP = enemyProfile.SelectedSP;
        summonedEnemyHero = HeroSpawn(enemyProfile.HeroKey, envManager.ConvertPositionToOtherSide(UnitOwner.Player, new Vector3(ARMY_SPAWN_X_POINT, 0, 1)), UnitOwner.Enemy);

        // Special attack requests are routed to the enemy hero on both host and client.
        Manager.PhotonNetworkManager.CustomEventHandler += summonedEnemyHero.HandleRequestSpecialAttack;

        if (Manager.PhotonNetworkManager.IsHost())
        {
            // Starts the enemy hero's target at its spawn point before move requests begin.
            summonedEnemyHero.TargetPos = summonedEnemyHero.transform.position;
            Manager.PhotonNetworkManager.CustomEventHandler += summonedEnemyHero.HandleRequestHeroMove;
            dataSyncManager = this.GetComponent<DataSyncManager>();
            dataSyncManager.enabled = true;
        }
        else
        {
            summonedHero.SyncPosition = false; 
            Manager.PhotonNetworkManager.CustomEventHandler += summonedHero.HandleResponse;
            gameObject.AddComponent<DataSyncManagerClient>();
        }

    }

    //The battle's PVP handlers go with it
    void OnDestroy()
    {
        // In PVP, removes the network handlers that Start and SetupPVP added; removing a handler
        // that was never added leaves the delegate unchanged.
        if (userProfile.GameMode == GamePlayMode.PVP)
        {
            Manager.PhotonNetworkManager.CustomEventHandler -= HandleRequestSummonUnit;
            Manager.PhotonNetworkManager.CustomEventHandler -= summonedEnemyHero.HandleRequestSpecialAttack;
            Manager.PhotonNetworkManager.CustomEventHandler -= summonedEnemyHero.HandleRequestHeroMove;
            Manager.PhotonNetworkManager.CustomEventHandler -= summonedHero.HandleResponse;
        }
    }

    /// <summary>
    /// Spawns a hero for the player side.
    /// </summary>
    public Hero HeroSpawn(string key, Vector3 spawnPosition)
    {
        return HeroSpawn(key, spawnPosition, UnitOwner.Player);
    }

    /// <summary>
    /// Spawns the hero under the name "Hero_" plus its key, marks it as a main unit and applies the
    /// SP list in heroEquirpSP through SpConfig. It returns null when UnitSpawn returned no object;
    /// otherwise it raises HeroSummon with the hero and its definition.
    /// </summary>
    public Hero HeroSpawn(string key, Vector3 spawnPosition, UnitOwner owner)
    {
        string name = "Hero_" + key;
        Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);
        GameObject heroObj = UnitSpawn(name, unitDef, spawnPosition, owner);

        if (heroObj == null)
            return null;

        Hero heroComp = heroObj.GetComponentInChildren<Hero>();
        heroComp.HeroKey = key;
        heroComp.isMainUnit = true;
        Manager.SpConfig.SetupConfig(unitDef, heroComp, heroEquirpSP);

        itemEventHandler(GameEventType.HeroSummon, this, Utils.Hash(
                                                            UnitManager.RESOURCE_HERO_NAME, heroComp,
                                                            "UnitDef", unitDef
        ));

        return heroComp;
    }

    /// <summary>
    /// Summons a player unit by key, choosing its name and its lane position automatically.
    /// </summary>
    public GameObject UnitSpawn(string summonKey)
    {

        Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);
        string spawnName = GetNextSummonUnitName(UnitOwner.Player, unitDef.Key);

        return UnitSpawn(spawnName, unitDef, GetNextSpawnPosition(unitDef, UnitOwner.Player), UnitOwner.Player);
    }

    /// <summary>
    /// Spawns by key with a given position and owner; the name is generated.
    /// </summary>
    public GameObject UnitSpawn(string summonKey, Vector3 position, UnitOwner owner)
    {
        Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);
        return UnitSpawn(unitDef, position, owner);
    }

    public GameObject UnitSpawn(Definition unitDef, Vector3 position, UnitOwner owner)
    {
        string spawnName = GetNextSummonUnitName(owner, unitDef.Key);
        return UnitSpawn(spawnName, unitDef, position, owner);
    }

    /// <summary>
    /// Instantiates the unit from the cache or from Resources, names and places it, sets its
    /// identity fields, then configures it by owner and mode. Both owners register the unit in
    /// unitCounter. Every spawned unit gets UnitDead on its destroy event. Only ArgumentException
    /// is caught and logged, and whatever object was created by then is still returned.
    /// </summary>
    public GameObject UnitSpawn(string spawnName, Definition unitDef, Vector3 position, UnitOwner owner)
    {

        // Computed before the try block so the catch can include the path in its warning.
        string resourceName = GetResourcePath(unitDef, userProfile.GameMode, owner);
        GameObject spawnedObj = null;

        try
        {
            // The cache is keyed by definition key; on a miss the prefab is loaded from Resources
            // at the moment of the call.
            if (preloadedUnit.ContainsKey(unitDef.Key))
            {
                spawnedObj = (GameObject)Instantiate(preloadedUnit[unitDef.Key]);
            }
            else   //Coud not preload if user changed config
            {
                spawnedObj = (GameObject)Instantiate(Resources.Load(resourceName, typeof(GameObject)));
            }

            // This name is the key that GetNextSummonUnitName checks and that UnitDead compares
            // against the portal keys and hero names.
            spawnedObj.name = spawnName;
            spawnedObj.transform.position = position;

            Character character = spawnedObj.GetComponentInChildren<Character>();
            character.SummonKey = unitDef.Key;      //"U02"
            // The unitType attribute is parsed case-insensitively; a value that names no UnitType
            // throws ArgumentException, which lands in the catch below.
            character.UnitType = (UnitType)UnitType.Parse(typeof(UnitType), (string)unitDef.AttributeMap["unitType"], true);
            character.SummonName = spawnName;
            character.UnitOwner = owner;
            character.GameMode = userProfile.GameMode;

            // Units known to ArmyUnitConfig are configured by it; any other key, such as an
            // environment unit, falls back to EnvUnitConfig.
            IConfiguration config = Manager.ArmyUnitConfig;
            if (!Manager.ArmyUnitConfig.IsUnitKey(unitDef.Key))
            {
                config = Manager.EnvUnitConfig;
            }

            // A definition without requireMP costs 0 MP.
            int requireMP = 0;
            if (unitDef.AttributeMap.ContainsKey("requireMP"))
            {
                requireMP = int.Parse(unitDef.GetAttributeValue("requireMP"));
            }

            switch (owner)
            {
                case UnitOwner.Player:
                    unitCounter.AddSummonCounter(character);

                    // The unit's level is stored under the hero key, an underscore and the unit
                    // key; when nothing is stored the unit gets level 1.
                    string playerLevelKey = userProfile.HeroKey + "_" + unitDef.Key;
                    string summonLevelNum = Manager.UserProfileManager.GetKeyPairConfig(playerLevelKey);

                    int summonLevel = summonLevelNum == null ? 1 : int.Parse(summonLevelNum);

                    character = config.SetupConfig(unitDef, character, summonLevel);
                    spawnedObj.transform.parent = playerObjectParent.transform;
                

                    // The cost is taken from the player's MP on every player spawn, including
                    // pre-placed and portal units that define requireMP.
                    MPGenerator.PlayerMP -= requireMP;
                    break;

                case UnitOwner.Enemy:

                    spawnedObj.transform.parent = enemyObjectParent.transform;
                    unitCounter.AddSummonCounter(character);

                    // In PVE, enemy deaths drive item drops, the progress bar and the wave
                    // resolver.
                    if (userProfile.GameMode == GamePlayMode.PVE)
                    {
                        character.unitDeadEvent += dropItemManager.DropItem;
                        character.unitDeadEvent += progressBar.UnitDead;
                        character.unitDestroyEvent += waveResolver.UnitDead;

                        // The enemy portal is configured with the current dungeon number as its
                        // level; other enemies use the definition's default setup.
                        if (spawnName == KEY_PORTALB)
                        {
                            character = config.SetupConfig(unitDef, character, userProfile.CurrentDungeon);
                        }
                        else
                        {
                            character = config.SetupConfig(unitDef, character);
                        }

                        envManager.BoundInMap(character.transform.parent.gameObject, 0f, -1f);
                    }
                    else
                    {
                        // Enemies in PVP modes take their level from the enemy profile. They face
                        // the other way, by InverseDirection and by negating localScale.x.
                        PVPProfile enemyProfile = Manager.UserProfileManager.EnemyProfile;
                        summonLevel = enemyProfile.SelectedSummonArmyLevel[unitDef.Key];
                        character = config.SetupConfig(unitDef, character, summonLevel);
                        character.InverseDirection = true;
                        Vector3 scaleValue = character.transform.localScale;
                        scaleValue.x *= -1;
                        character.transform.localScale = scaleValue;

                        // All child colliders get the enemy sight layer first, then the body
                        // collider is given its own layer; portals use the portal variants of both
                        // layers.
                        if (character.UnitType == UnitType.Base)
                        {

                            Collider[] cols = character.GetComponentsInChildren<Collider>();
                            foreach (Collider c in cols)
                            {
                                c.gameObject.layer = (int)CustomLayer.EnemyPortalSight;
                            }

                            character.BodyCollider.gameObject.layer = (int)CustomLayer.EnemyPortal;

                        }
                        else
                        {

                            Collider[] cols = character.GetComponentsInChildren<Collider>();
                            foreach (Collider c in cols)
                            {
                                c.gameObject.layer = (int)CustomLayer.EnemySight;
                            }
                            if (character.BodyCollider != null)
                            {
                                character.BodyCollider.gameObject.layer = (int)CustomLayer.EnemyBody;
                            }
                            envManager.BoundInMap(character.transform.parent.gameObject);

                        }

                        // The enemy's MP is read, reduced by the unit's cost and written back
                        // through the profile property.
                        MPData enemyMpData = Manager.UserProfileManager.EnemyProfile.MpData;
                        enemyMpData.CurrentMP -= requireMP;
                        Manager.UserProfileManager.EnemyProfile.MpData = enemyMpData;


                    }
                    break;
            }

            //Subscrive event handler
            character.unitDestroyEvent += UnitDead;
            // The UnitSummon event carries the new character and its definition to listeners such
            // as ItemManager.
            itemEventHandler(GameEventType.UnitSummon, this, Utils.Hash(
                "Character", character,
                "UnitDef", unitDef
            ));

        }
        catch (System.ArgumentException e)
        {
            // Logs the unitType attribute, owner and resource path to help find which definition
            // failed.
            Debug.LogWarning("EXCEPTION :" + e.Message + "\n" + unitDef.AttributeMap["unitType"] + " " + owner
                    + "\nResource load: " + resourceName);
        }

        return spawnedObj;
    }

    /// <summary>
    /// Checks whether the player can summon the unit now.
    /// </summary>
    public bool AbleSummonUnit(string key)
    {
        return AbleSummonUnit(UnitOwner.Player, key);
    }

    /// <summary>
    /// A player needs enough MP for the unit's requireMP and a positive answer from
    /// unitCounter.IsValidSpwan. The enemy side is checked only against the enemy profile's current
    /// MP. requireMP is parsed with invariant culture.
    /// </summary>
    public bool AbleSummonUnit(UnitOwner unitOwner, string key)
    {
        Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);

        if (unitOwner == UnitOwner.Player)
        {
            return MPGenerator.PlayerMP >= float.Parse((string)unitDef.AttributeMap["requireMP"], CultureInfo.InvariantCulture)
                && unitCounter.IsValidSpwan(unitDef.Key);
        }
        else
        {
            return Manager.UserProfileManager.EnemyProfile.MpData.CurrentMP >= float.Parse((string)unitDef.AttributeMap["requireMP"], CultureInfo.InvariantCulture);
        }

    }

    /// <summary>
    /// Chooses the side's x spawn point, a lane y with random jitter, and a z built from lane,
    /// definition id and the side's summon count. Example: lane value 1, Id 203 and count 4 give z
    /// = 1*1000 + (203 % 100)*50 + 4 = 1154. The % and * apply left to right, so the id's last two
    /// digits are multiplied by 50.
    /// </summary>
    public Vector3 GetNextSpawnPosition(Definition unitDef, UnitOwner unitOwner)
    {
        float x, y, z = 0;
        string laneSt = unitDef.GetAttributeValue("lanes").ToUpper();

        //Summon 3 rows
        x = UnitManager.ARMY_SPAWN_X_POINT;
        if (unitOwner == UnitOwner.Enemy)
        {
            x = UnitManager.ENEMY_SPAWN_X_POINT;
        }

        // The lanes attribute is upper-cased first because this parse is case-sensitive.
        Lanes lanes = (Lanes)Lanes.Parse(typeof(Lanes), laneSt);
        y = LANES_Position[(int)lanes] + Random.Range(0f, LANES_DIFF);

        if(unitOwner == UnitOwner.Player)
        {
            z = (int)lanes * 1000 + unitDef.Id  % 100 * 50 + unitCounter.PlayerSummonCount;
        }
        else
        {
            z = (int)lanes * 1000 + unitDef.Id  % 100 * 50 + unitCounter.EnemySummonCount;
        }

        return new Vector3(x, y, z);
    }


    /// <summary>
    /// Builds "Summon_" plus the side's summon count in two digits, an underscore and the key, for
    /// example "Summon_03_U02". If that name is already in the side's spawn list, the number is
    /// raised by one until a free name is found.
    /// </summary>
    public string GetNextSummonUnitName(UnitOwner owner, string summonKey)
    {
        Dictionary<string, Character> unitSpawnList = (owner == UnitOwner.Player) ? unitCounter.PlayerSpawnList : unitCounter.EnemySpawnList;
        int summonCounter = (owner == UnitOwner.Player) ? unitCounter.PlayerSummonCount : unitCounter.EnemySummonCount;
        string nextSummonName = "Summon_" + summonCounter.ToString("00") + "_" + summonKey;

        int index = 0;
        while (unitSpawnList.ContainsKey(nextSummonName))
        {
            index++;
            nextSummonName = ("Summon_" + (summonCounter + index).ToString("00")) + "_" + summonKey;
        }

        return nextSummonName;
    }

    private string GetResourcePath(Definition unitDef, GamePlayMode playMode, UnitOwner owner)
    {
        // In PVE the style folder is the current dungeon in three digits, for example dungeon 7
        // gives "007"; other modes always use "001".
        string style = (playMode == GamePlayMode.PVE) ? userProfile.CurrentDungeon.ToString("000") : "001";
        return GetResourcePath(unitDef, playMode, owner, style);
    }

    /// <summary>
    /// Builds the Resources path from the unit type, mode and owner. Most types use
    /// RESOURCE_ARMY_DIR, then the style folder, then the prefab name. Base units take their prefab
    /// name from the current level's portalResourceName, with no style folder. The FakePVP enemy
    /// hero comes from a "Fake" subfolder. Any PVE enemy is finally switched to RESOURCE_ENEMY_DIR
    /// plus the prefab name, which overrides every earlier choice.
    /// </summary>
    private string GetResourcePath(Definition unitDef, GamePlayMode playMode, UnitOwner owner, string style)
    {
        string resourcePath = null;

        string summonKey = unitDef.Key;
        // A resourceName attribute, when present, replaces the definition key as the prefab name.
        if (unitDef.AttributeMap["resourceName"] != null)
        {
            summonKey = unitDef.GetAttributeValue("resourceName"); 
            Debug.Log("GetResourcePath summonKey = " + summonKey);
        }

        resourcePath = RESOURCE_ARMY_DIR + summonKey;

        string unitTypeName = (string)unitDef.AttributeMap["unitType"];
        UnitType unitType = (UnitType)UnitType.Parse(typeof(UnitType), unitTypeName, true);

        Definition levelSetting;

        switch (unitType)
        {
            case UnitType.Hero:

                switch (playMode)
                {
                    case GamePlayMode.PVE:  
                        resourcePath = RESOURCE_ARMY_DIR + style + "/" + summonKey;
                        break;
                    case GamePlayMode.PVP:
                        resourcePath = RESOURCE_ARMY_DIR + style + "/" + summonKey;
                        break;
                    case GamePlayMode.FakePVP:

                        if (owner == UnitOwner.Enemy)
                        {
                            resourcePath = RESOURCE_ARMY_DIR + style + "/Fake/" + summonKey;
                        }
                        else
                        {
                            resourcePath = RESOURCE_ARMY_DIR + style + "/" + summonKey;
                        }
                        break;
                }
                break;
            case UnitType.SummonHero:
                resourcePath = RESOURCE_ARMY_DIR + style + "/" + summonKey;

                break;
            case UnitType.Base:
                levelSetting = Manager.LevelConfig.GetLevelSetting(LevelManager.CurrentLevel);
                resourcePath = RESOURCE_ARMY_DIR + levelSetting.GetAttributeValue("portalResourceName");
                break;
            case UnitType.SummonUnit:
                resourcePath = RESOURCE_ARMY_DIR + style + "/" + summonKey;
                break;
            case UnitType.EnvUnit:
                resourcePath = RESOURCE_ARMY_DIR + style + "/" + summonKey;
                break;
            default:
                resourcePath = RESOURCE_ARMY_DIR + summonKey;
                break;
        }

        if (owner == UnitOwner.Enemy && playMode == GamePlayMode.PVE)
        {
            resourcePath = RESOURCE_ENEMY_DIR + summonKey;
        }
        return resourcePath;
    }


    /// <summary>
    /// Fills preloadedUnit with the player's selected army, skipping "Lock" slots. In PVE it also
    /// adds every distinct unit definition from all waves of the current stage's level.
    /// Dictionary.Add throws on a key that is already present, so a key found in both lists ends in
    /// the catch, which logs and rethrows.
    /// </summary>
    private bool UnitPreload()
    {
        //load unit and Cache
        try
        {
            List<Definition> sUnitList = new List<Definition>();

            preloadedUnit = new Dictionary<string, Object>();

            //Summon unit by profile
            foreach (string summonKey in availableSummonList)
            {
                if (summonKey.Equals("Lock"))
                    continue;

                Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);
                sUnitList.Add(unitDef);
            }

            string resourcePath = null;
            foreach (Definition unitDef in sUnitList)
            {
                resourcePath = GetResourcePath(unitDef, userProfile.GameMode, UnitOwner.Player);
                preloadedUnit.Add(unitDef.Key, Resources.Load(resourcePath, typeof(GameObject)));
            }

            if (userProfile.GameMode == GamePlayMode.PVE)
            {
                sUnitList = new List<Definition>();

                LevelConfiguration levelConfig = Manager.LevelConfig;
                // The level comes from the profile's current dungeon and stage.
                int currLevel = Manager.DungeonConfig.GetStageLevel(userProfile.CurrentDungeon, userProfile.CurrentStage);
                LevelDefinition levelDef = levelConfig.GetLevel(currLevel);

                for (int waveIndex = 0; waveIndex < levelDef.WaveList.Count; waveIndex++)
                {
                    WaveDefinition waveDef = (WaveDefinition)levelDef.WaveList[waveIndex];
                    for (int armyIndex = 0; armyIndex < waveDef.ArmyList.Count; armyIndex++)
                    {
                        // Units repeated across waves are added once, so each one is loaded only
                        // once.
                        if (!sUnitList.Contains((Definition)waveDef.ArmyList[armyIndex]))
                            sUnitList.Add((Definition)waveDef.ArmyList[armyIndex]);
                    }
                }

                foreach (Definition unitDef in sUnitList)
                {
                    
                    resourcePath = GetResourcePath(unitDef, userProfile.GameMode, UnitOwner.Enemy);
                    preloadedUnit.Add(unitDef.Key, Resources.Load(resourcePath, typeof(GameObject)));
                }

            }
            Debug.Log("Complete UnitPreload");
        }
        catch (System.Exception e)
        {
            Debug.LogError("** Unit preload " + e.Message);
            throw e;
        }
        return true;
    }

    /// <summary>
    /// Removes the dead unit from the counter. Only while the outcome is still Normal does it check
    /// the units that decide the result. A player hero or home portal death is a loss. An enemy
    /// unit named after the home portal, or, in PVP modes, the enemy hero, is a win. It then
    /// applies the last-enemy and enemy-portal rule and always raises winLoseHandler.
    /// </summary>
    public void UnitDead(object sender)
    {
        Debug.Log("One of unit dead : " + ((Character)sender).SummonName);
        Character character = (Character)sender;

        unitCounter.ReduceSummonCounter(character);

        // Only the PVP host pushes the death to the other side.
        if (userProfile.GameMode == GamePlayMode.PVP && Manager.PhotonNetworkManager.IsHost() && dataSyncManager!=null)
        {
            dataSyncManager.SyncSingleUnit(character.UnitOwner, character);
        }

        //check lose
        if (playerWinLose == PlayerWinLose.Normal)
        {
            // This check runs only while the outcome is Normal, so the first decisive death fixes
            // the result.
            if (character.UnitOwner == UnitOwner.Player)
            {
                if (character.SummonName.Equals(summonedHero.SummonName)
                    || character.SummonName.Equals(KEY_PORTALA))
                {
                    playerWinLose = PlayerWinLose.Lose;
                }
            }
            else if (character.SummonName.Equals(KEY_PORTALA))
            {
                playerWinLose = PlayerWinLose.Win;
            }
            else if (userProfile.GameMode == GamePlayMode.PVP
                || userProfile.GameMode == GamePlayMode.FakePVP)
            {
                if (character.SummonName.Equals(summonedEnemyHero.SummonName))
                {
                    playerWinLose = PlayerWinLose.Win;
                }
            }
        }

        //set win on kill last enemy
        if (unitCounter.EnemySpawnList.Count == 1 && waveResolver.IsFinishWave
            || character.SummonName.Equals(KEY_PORTALB))
        {
            // Because && binds tighter than ||, this fires when the enemy list is down to one
            // entry after all waves finished, or when the unit named KEY_PORTALB dies. It sets Win
            // even over an earlier result.
            playerWinLose = PlayerWinLose.Win;
            KillAllEnemy();
        }

        winLoseHandler(this);
    }

    /// <summary>
    /// Sets Draw whatever the current result is.
    /// </summary>
    public void ProcessTimeUp()
    {
        playerWinLose = PlayerWinLose.Draw;
    }

    public PlayerWinLose CheckWinLose()
    {

        return playerWinLose;
    }

    public void StopWaveResolver()
    {
        if (waveResolver != null)
        {
            waveResolver.enabled = false;
        }
    }

    /// <summary>
    /// Sends GAME_OVER to every PlayMaker FSM and stops the waves. The hero plays VICTORY only on
    /// Win, so a Draw or a loss plays DEFEAT.
    /// </summary>
    public void GameFinish()
    {
        PlayMakerFSM.BroadcastEvent("GAME_OVER");
        StopWaveResolver();
        if (summonedHero != null)
        {
            if (playerWinLose == PlayerWinLose.Win)
                summonedHero.Fsm.SendEvent("VICTORY");
            else
                summonedHero.Fsm.SendEvent("DEFEAT");
        }
    }

    /// <summary>
    /// Deals 10000 damage to every enemy except Base units. The names are copied into a list first
    /// so the loop doesn't walk the live dictionary while units are being damaged.
    /// </summary>
    public void KillAllEnemy()
    {
        List<string> enemyList = new List<string>(unitCounter.EnemySpawnList.Keys);
        foreach (string enemyName in enemyList)
        {
            if (unitCounter.EnemySpawnList[enemyName].UnitType != UnitType.Base)
            {
                unitCounter.EnemySpawnList[enemyName].DealDamage(10000f);
            }
        }

    }

    /// <summary>
    /// For the player side it also stores winLose as the result. Non-hero, non-base units play
    /// VICTORY on Win or Draw and DEFEAT otherwise; on Lose the hero and base units get GO_TO_HELL.
    /// For the enemy side, non-base units follow the same rule, and base units get GO_TO_HELL
    /// unless the outcome is Win or Draw.
    /// </summary>
    public void BroadcastWinLoseEvent(UnitOwner unitOwner, PlayerWinLose winLose)
    {
        Dictionary<string, Character> keyPairUnit = new Dictionary<string, Character>();

        if (unitOwner == UnitOwner.Player)
        {
            playerWinLose = winLose;
            keyPairUnit = unitCounter.PlayerSpawnList;

            foreach (KeyValuePair<string, Character> kp in keyPairUnit)
            {
                if (kp.Value != summonedHero && kp.Value.UnitType != UnitType.Base)
                {
                    if (playerWinLose == PlayerWinLose.Win || playerWinLose == PlayerWinLose.Draw)
                        kp.Value.Fsm.SendEvent("VICTORY");
                    else
                        kp.Value.Fsm.SendEvent("DEFEAT");
                }
                else if (winLose == PlayerWinLose.Lose && kp.Value != null)
                {
                    kp.Value.Fsm.SendEvent("GO_TO_HELL");
                }
            }
        }
        else
        {

            keyPairUnit = unitCounter.EnemySpawnList;

            foreach (KeyValuePair<string, Character> kp in keyPairUnit)
            {
                if (kp.Value.UnitType != UnitType.Base)
                {
                    if (winLose == PlayerWinLose.Win || winLose == PlayerWinLose.Draw)
                        kp.Value.Fsm.SendEvent("VICTORY");
                    else
                        kp.Value.Fsm.SendEvent("DEFEAT");
                }
                else
                {
                    if (winLose == PlayerWinLose.Win || winLose == PlayerWinLose.Draw)
                        continue;
                    else
                        kp.Value.Fsm.SendEvent("GO_TO_HELL");
                }
            }
        }
    }

    /// <summary>
    /// Checks a PVP summon request in order: request code, presence of all four parameters, integer
    /// slot indexes, indexes in range, then enough MP and a finished cooldown. responseObj is the
    /// same Hashtable as evData, so each response sent back carries the request's fields plus
    /// AllowSummon and, on success, SummonPosition.
    /// </summary>
    public void HandleRequestSummonUnit(byte eventCode, Hashtable evData)
    {
        if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.SummonUnit, evData))
            return;

        Hashtable responseObj = evData;
        if (!evData.Contains(PARAM_CODE_USER_ID) ||
            !evData.Contains(PARAM_CODE_POSITION) ||
            !evData.Contains(PARAM_CODE_ARMY_SLOT_INDEX) ||
            !evData.Contains(PARAM_CODE_COOL_DOWN_SLOT_INDEX))
        {
            Debug.Log("request missing parameter");
            Debug.Log(!evData.Contains(PARAM_CODE_USER_ID));
            Debug.Log(!evData.Contains(PARAM_CODE_POSITION));
            Debug.Log(!evData.Contains(PARAM_CODE_ARMY_SLOT_INDEX));
            Debug.Log(!evData.Contains(PARAM_CODE_COOL_DOWN_SLOT_INDEX));
            responseObj[ParamKeySummonEvent.AllowSummon] = false;
            Manager.ResponseManager.SendResponseSummon(responseObj);
            Debug.Log("fail");
            return;
        }

        if (!(evData[PARAM_CODE_ARMY_SLOT_INDEX] is int) ||
            !(evData[PARAM_CODE_COOL_DOWN_SLOT_INDEX] is int))
        {
            responseObj[ParamKeySummonEvent.AllowSummon] = false;
            Manager.ResponseManager.SendResponseSummon(responseObj);
            return;
        }

        int index = (int)evData[PARAM_CODE_ARMY_SLOT_INDEX];
        int cdIndex = (int)evData[PARAM_CODE_COOL_DOWN_SLOT_INDEX];
        PVPProfile enemyProfile = Manager.UserProfileManager.EnemyProfile;

        if (!IsIndexInRange(enemyProfile.SelectedSummonArmy, index) ||
            !IsIndexInRange(enemyProfile.CoolDownTimer, cdIndex))
        {
            responseObj[ParamKeySummonEvent.AllowSummon] = false;
            Manager.ResponseManager.SendResponseSummon(responseObj);
            return;
        }

        // The slot index picks which key from the enemy's selected army is summoned.
        string summonKey = enemyProfile.SelectedSummonArmy[index];

        if (AbleSummonUnit(UnitOwner.Enemy, summonKey) &&
            enemyProfile.CoolDownTimer[cdIndex] <= 0)
        {
            Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);
            string spawnName = GetNextSummonUnitName(UnitOwner.Enemy, unitDef.Key);
            // The position is computed here, not inside UnitSpawn, so the same value can be sent
            // back in the response.
            Vector3 localPosition = GetNextSpawnPosition(unitDef, UnitOwner.Enemy);

            UnitSpawn(spawnName, unitDef, localPosition, UnitOwner.Enemy);

            // The cooldown slot restarts from the unit's coolDownTime and is written back to the
            // profile.
            enemyProfile.CoolDownTimer[cdIndex] = float.Parse(unitDef.GetAttributeValue("coolDownTime"), CultureInfo.InvariantCulture);
            Manager.UserProfileManager.EnemyProfile = enemyProfile;

            responseObj[ParamKeySummonEvent.AllowSummon] = true;
            responseObj[ParamKeySummonEvent.SummonPosition] = localPosition;

        }
        else
        {
            responseObj[ParamKeySummonEvent.AllowSummon] = false;
        }

        Manager.ResponseManager.SendResponseSummon(responseObj);

    }

    /// <summary>
    /// Returns false when the object is not an ICollection; for a count of 3, only indexes 0 to 2
    /// pass.
    /// </summary>
    private static bool IsIndexInRange(object list, int index)
    {
        ICollection collection = list as ICollection;
        return collection != null && index >= 0 && index < collection.Count;
    }
}

/*
 * Holds a player's PvP loadout and turns it into bytes and back. The immediate constructor fills
 * the loadout in one of two ways. It either copies it from the selected user profile and key-pair
 * config, or builds a randomized opponent with one averaged level. SerializePvpFile writes the
 * hero key, summon army, SP list, both level maps, current MP, summon interval and cooldowns in a
 * fixed order. DeserializePvpFile reads them back in that order into a profile made with the
 * parameterless constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

[System.Serializable]
public class PVPProfile {

    // Profile
    private string playerName;
    private string playerPic;

    // Hero
    private string heroKey;

    // Summon
    private List<string> selectedSummonArmy;
    private Dictionary<string, int> selectedSummonArmyLevel;

    // SP
    private List<string> selectedSP;
    private Dictionary<string, int> selectedSPLevel;

    // Items
    private List<string> selectedItem;

    // MP
    private MPData mpData;

    // CD General
    private List<float> coolDownTimer;
    /// <summary>
    /// Parsed from the "game" definition's summonCoolDownTime with InvariantCulture, so "1.5" reads
    /// the same on every device locale.
    /// </summary>
    private float summonInterval;

    // AppID
    private string appID = "1.0";

    /// <summary>
    /// Leaves every field unset; DeserializePvpFile fills the fields it reads.
    /// </summary>
    public PVPProfile()
    {
    }

    public PVPProfile(bool immediate) : this(immediate, false)
    {
    }

    public PVPProfile(bool immediate, bool random)
    {
        appID = "1.0";

        // With immediate false, only appID is set and every collection stays null.
        if (!immediate)
        {
            return;
        }

        // Setup Immediate
        summonInterval = float.Parse((string)Manager.GameConfig.GetDefinitionByInternalKey("game").AttributeMap["summonCoolDownTime"], CultureInfo.InvariantCulture);
        UserProfile selectedProfile = Manager.UserProfileManager.GetSelectedProfile();

        if (random)
        {
            string[] randomHero = new string[] { "Hero1", "Hero2", "Hero3" };
            // Random.Range with int arguments excludes the upper bound, so the index is 0, 1 or 2.
            heroKey = randomHero[Random.Range(0, randomHero.Length)];

            string heroDefenseKey = Manager.UserProfileManager.GetSelectedHero();

            playerName = "Player";
            playerPic = string.Empty;

            selectedSummonArmy = selectedProfile.SelectedSummonArmy;
            List<int> levelCollection = new List<int>();
            // The levels come from the selected hero's config, even though the randomized hero may
            // differ.
            levelCollection.Add(int.Parse(Manager.UserProfileManager.GetKeyPairConfig(heroDefenseKey + "_" + heroDefenseKey)));
            levelCollection.Add(int.Parse(Manager.UserProfileManager.GetKeyPairConfig(heroDefenseKey + "_PortalA")));

            foreach (string summon in selectedSummonArmy)
            {
                string val = Manager.UserProfileManager.GetKeyPairConfig(heroDefenseKey + "_" + summon);
                if (val != null)
                {
                    levelCollection.Add(int.Parse(val));
                }
            }

            int avgLevel = 0;
            foreach (int level in levelCollection)
            {
                avgLevel += level;
            }
            // Integer division. For example, levels 3, 4 and 6 give 13 / 3 = 4. The hero and
            // portal entries mean the count is at least 2.
            avgLevel = avgLevel / levelCollection.Count;

            // Copying first keeps the overwrites below off the user profile's list. The army needs
            // at least six slots for indexes 2 to 5.
            selectedSummonArmy = new List<string>(selectedSummonArmy);
            selectedSummonArmy[2] = "G01";
            selectedSummonArmy[3] = "G02";
            selectedSummonArmy[4] = "G03";
            selectedSummonArmy[5] = "G04";

            selectedSummonArmyLevel = new Dictionary<string, int>();
            selectedSummonArmyLevel.Add(heroKey, avgLevel);
            selectedSummonArmyLevel.Add("PortalA", avgLevel);
            foreach (string summon in selectedSummonArmy)
            {
                // "Lock" slots get no level entry.
                if (!summon.Equals("Lock"))
                {
                    selectedSummonArmyLevel.Add(summon, avgLevel);
                }
            }

            selectedSP = new List<string>();
            List<Definition> defList = Manager.SpConfig.GetHeroSPList(heroKey);
            for (int i = 0; i < defList.Count; i++)
            {
                selectedSP.Add(defList[i].Key);
            }

            // Each pass has a one-in-two chance to continue and remove one random SP. For example,
            // three SPs with continue, continue, stop leave one.
            while (selectedSP.Count > 0 && Random.Range(0, 2) > 0)
            {
                selectedSP.RemoveAt(Random.Range(0, selectedSP.Count));
            }

            selectedSPLevel = new Dictionary<string, int>();
            foreach (string sp in selectedSP)
            {
                selectedSPLevel.Add(sp, avgLevel);
            }
        }
        else
        {
            heroKey = Manager.UserProfileManager.GetSelectedHero();

            playerName = Manager.NetworkEventManager.PlayerName;
            playerPic = Manager.NetworkEventManager.PlayerPic;

            selectedSummonArmy = selectedProfile.SelectedSummonArmy;
            selectedSummonArmyLevel = new Dictionary<string,int> ();
            // The levels cover the hero, every env unit, PortalA, and then each army unit.
            string levelNum = Manager.UserProfileManager.GetKeyPairConfig(heroKey + '_' + heroKey);
            selectedSummonArmyLevel.Add(heroKey, int.Parse(levelNum));

            List<Definition> envUnitList = Extensions.ArrayToList<Definition>(Manager.EnvUnitConfig.EnvUnitList);
            for (int i = 0; i < envUnitList.Count; i++)
            {
                levelNum = Manager.UserProfileManager.GetKeyPairConfig(heroKey + '_' + envUnitList[i].Key);
                selectedSummonArmyLevel.Add(envUnitList[i].Key, int.Parse(levelNum));
            }

            levelNum = Manager.UserProfileManager.GetKeyPairConfig(heroKey + "_PortalA");
            selectedSummonArmyLevel.Add("PortalA", int.Parse(levelNum));

            foreach (string unit in selectedSummonArmy)
            {
                levelNum = Manager.UserProfileManager.GetKeyPairConfig(heroKey + '_' + unit);
                // An army unit with no config value gets -1, unless an earlier entry already gave
                // it a level.
                if (levelNum != null)
                {
                    selectedSummonArmyLevel.Add(unit, int.Parse(levelNum));
                }
                else
                {
                    if (!selectedSummonArmyLevel.ContainsKey(unit))
                    {
                        selectedSummonArmyLevel.Add(unit, -1);
                    }
                }
            }

            selectedSP = selectedProfile.SelectedSP;

			selectedSPLevel = new Dictionary<string,int>();
			foreach( string sp in selectedSP){
				// Every selected SP must have an entry in the profile's SPLevel.
				ObjectLevelDefinition levelDefinition = selectedProfile.SPLevel[sp];
				selectedSPLevel.Add(sp, int.Parse(levelDefinition.LevelNum));
			}
        }

        // Six cooldown slots, all starting at zero.
        coolDownTimer = new List<float>();
        coolDownTimer.Add(0.0f);
        coolDownTimer.Add(0.0f);
        coolDownTimer.Add(0.0f);
        coolDownTimer.Add(0.0f);
        coolDownTimer.Add(0.0f);
        coolDownTimer.Add(0.0f);

        // Setup Item
        selectedItem = new List<string>();
        // Takes only indexes 4 to 7 of item set 1. For example, a set of 6 keys gives indexes 4
        // and 5.
        List<string> itemCollection = selectedProfile.SlotItemKey[1];
        for (int i = 0; i < 4; i++)
        {
            if (i + 4 < itemCollection.Count)
            {
                selectedItem.Add(itemCollection[i + 4]);
            }
        }

        // Setup Default MP
        mpData = new MPData();
    }

    public string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
            playerName = value;
        }
    }

    public string PlayerPic
    {
        get
        {
            return playerPic;
        }
        set
        {
            playerPic = value;
        }
    }

    public string HeroKey
    {
        get
        {
            return heroKey;
        }
        set
        {
            heroKey = value;
        }
    }

    public List<string> SelectedSummonArmy
    {
        get
        {
            return selectedSummonArmy;
        }
        set
        {
            selectedSummonArmy = value;
        }
    }

    public Dictionary<string, int> SelectedSummonArmyLevel
    {
        get
        {
            return selectedSummonArmyLevel;
        }
        set
        {
            selectedSummonArmyLevel = value;
        }
    }

    public List<string> SelectedSP
    {
        get
        {
            return selectedSP;
        }
        set
        {
            selectedSP = value;
        }
    }

    public Dictionary<string, int> SelectedSPLevel
    {
        get
        {
            return selectedSPLevel;
        }
        set
        {
            selectedSPLevel = value;
        }
    }

    public MPData MpData
    {
		get
		{
			return mpData;
		}
		set
		{
			mpData = value;
		}
    }

    public List<float> CoolDownTimer
    {
        get
        {
            return coolDownTimer;
        }
        set
        {
            coolDownTimer = value;
        }
    }

    public float SummonInterval
    {
        get
        {
            return summonInterval;
        }
        set
        {
            summonInterval = value;
        }
    }

    public List<string> SelectedItem
    {
        get
        {
            return selectedItem;
        }
        set
        {
            selectedItem = value;
        }
    }

    /// <summary>
    /// The profile name, picture and selected items are not written. BinaryWriter writes each
    /// string with a length prefix.
    /// </summary>
    public static byte[] SerializePvpFile(object pvpProfileObject)
    {
        PVPProfile pvpProfile = (PVPProfile)pvpProfileObject;

        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

        binaryWriter.Write(pvpProfile.HeroKey);
        // The lists are joined with commas, so a key that contains a comma would split into two
        // entries on reading.
        binaryWriter.Write(string.Join(",", pvpProfile.SelectedSummonArmy.ToArray()));
        binaryWriter.Write(string.Join(",", pvpProfile.SelectedSP.ToArray()));
        // Each map is written as its count followed by key and value pairs: army levels first,
        // then SP levels.
        foreach (Dictionary<string, int> levels in new Dictionary<string, int>[] { pvpProfile.SelectedSummonArmyLevel, pvpProfile.SelectedSPLevel })
        {
            binaryWriter.Write(levels.Count);
            foreach (KeyValuePair<string, int> level in levels)
            {
                binaryWriter.Write(level.Key);
                binaryWriter.Write(level.Value);
            }
        }
        binaryWriter.Write(pvpProfile.MpData.CurrentMP);
        binaryWriter.Write(pvpProfile.SummonInterval);
        binaryWriter.Write(pvpProfile.CoolDownTimer.Count);
        foreach (float time in pvpProfile.CoolDownTimer)
        {
            binaryWriter.Write(time);
        }

        return memoryStream.ToArray();
    }

    // The profile that SerializePvpFile wrote (what the battle reads of the opponent).
    public static object DeserializePvpFile(byte[] pvpFile)
    {
        BinaryReader binaryReader = new BinaryReader(new MemoryStream(pvpFile));
        PVPProfile pvpProfile = new PVPProfile();

        pvpProfile.HeroKey = binaryReader.ReadString();
        // Without RemoveEmptyEntries, an empty army string comes back as one empty entry rather
        // than an empty list.
        pvpProfile.SelectedSummonArmy = new List<string>(binaryReader.ReadString().Split(','));
        // With RemoveEmptyEntries, an empty SP string comes back as an empty list.
        pvpProfile.SelectedSP = new List<string>(binaryReader.ReadString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
        pvpProfile.SelectedSummonArmyLevel = new Dictionary<string, int>();
        pvpProfile.SelectedSPLevel = new Dictionary<string, int>();
        foreach (Dictionary<string, int> levels in new Dictionary<string, int>[] { pvpProfile.SelectedSummonArmyLevel, pvpProfile.SelectedSPLevel })
        {
            // Reads a count, then that many pairs; a count of zero reads none.
            for (int i = binaryReader.ReadInt32(); i > 0; i--)
            {
                levels.Add(binaryReader.ReadString(), binaryReader.ReadInt32());
            }
        }
        pvpProfile.mpData.CurrentMP = binaryReader.ReadSingle();
        pvpProfile.SummonInterval = binaryReader.ReadSingle();
        pvpProfile.CoolDownTimer = new List<float>();
        for (int i = binaryReader.ReadInt32(); i > 0; i--)
        {
            pvpProfile.CoolDownTimer.Add(binaryReader.ReadSingle());
        }

        return pvpProfile;
    }
}

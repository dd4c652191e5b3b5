/*
 * Runs summoning during the main game. On entry it binds the hero and unit summon buttons to
 * itself, picks the player's summon keys (a fixed list in tutorial mode) and creates one cooldown
 * timer per slot. Buttons call PressedSummonButton: outside PVP it spawns at once, in PVP the host
 * spawns and sends a response while a client only sends a request. HandleResponseSummonUnit spawns
 * whatever arrives in a summon response over Photon. OnFixedUpdate counts cooldowns down and
 * refreshes the buttons, and in FakePVP mode OnUpdate also drives a simulated enemy. OnExit
 * unhooks the network handler and resets buttons and timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using ExitGames.Client.Photon.LoadBalancing;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Main Game")]
    [Tooltip("Summon Control")]
    public class SummonControl : FsmStateAction
    {
        //@ Modify, if summonInterval equal this value, then lock all summon button
        public const float SUMMON_LOCK = -10f;
        
        /// <summary>
        /// The target object must carry a UnitManager, which OnEnter fetches and every spawn goes
        /// through.
        /// </summary>
        [RequiredField]
        [CheckForComponent(typeof(UnitManager))]
        [Tooltip("Find Unit Manager to summon unit")]

        public FsmOwnerDefault UnitManagerObject;

        /// <summary>
        /// OnEnter replaces this with the FSM variable "summonInterval" and loads its value from
        /// the game config. Later checks compare that variable to SUMMON_LOCK by exact equality.
        /// </summary>
        public FsmFloat summonInterval = 0f;

        private UnitManager unitManager;
        /// <summary>
        /// Remaining seconds per button slot, indexed by coolDownTimerIndex. A slot can summon only
        /// when its value is at or below zero.
        /// </summary>
        private List<float> coolDownTimer;

        /// <summary>
        /// Built only in FakePVP, parallel to the enemy summon list: remaining cooldown per enemy
        /// slot.
        /// </summary>
        private List<float> enemyCoolDownTimer;
        /// <summary>
        /// Full cooldown per enemy slot, read from each unit's "coolDownTime" and copied into
        /// enemyCoolDownTimer on each enemy summon.
        /// </summary>
        private List<float> enemyCoolDownTime;

        /// <summary>
        /// Seconds until the next random enemy summon, drawn from 4 to 6 and redrawn each time it
        /// expires.
        /// </summary>
        private float timeRemaining = UnityEngine.Random.Range (4f,6f);

        private UserProfileManager userProfileMgr;
        private UserProfile userProfile;
        private List<string> summonList;

        /// <summary>
        /// Suffix counter for debug-spawned unit names, formatted with two digits.
        /// </summary>
        private int spawnCount = 0;

        /// <summary>
        /// Scroll positions of the two debug scroll views in OnGUI2, kept between GUI calls.
        /// </summary>
        Vector2 scrollViewVector = Vector2.zero;
		Vector2 scrollViewVector2 = Vector2.zero;

        /// <summary>
        /// Null until OnEnter finds them, which is what OnExit tests for.
        /// </summary>
        private SummonButton[] summonButtons;
        private AutoHeroSummonButton[] heroSummonButtons;

        /// <summary>
        /// When set, the player's army is replaced by a fixed list where only the third slot holds
        /// a unit.
        /// </summary>
        public bool tutorialMode;

        public override void OnEnter()
        {
            GameObject go = this.Fsm.GetOwnerDefaultTarget(UnitManagerObject);
            unitManager = go.GetComponent<UnitManager>();
            userProfileMgr = Manager.UserProfileManager;

            Definition gameDef = Manager.GameConfig.GetDefinitionByInternalKey("game");

            summonInterval = Fsm.GetFsmFloat("summonInterval");
            // Parsed with the invariant culture, so a "." decimal point is read the same on every
            // device locale.
            summonInterval.Value = float.Parse((string) gameDef.AttributeMap["summonCoolDownTime"], CultureInfo.InvariantCulture);

            heroSummonButtons = GameObject.Find("AutoHeroControl").GetComponentsInChildren<AutoHeroSummonButton>();
            summonButtons = GameObject.Find("SummonControl").GetComponentsInChildren<SummonButton>();

            // Hero buttons come first, then unit buttons. SummonSetup numbers the buttons in this
            // same order, and SummonUnit relies on it to tell hero slots (index below
            // heroSummonButtons.Length) from unit slots.
            List<SummonButton> buttons = new List<SummonButton>(heroSummonButtons);
            buttons.AddRange(summonButtons);

            //set summon button state
            for (int i = 0; i < buttons.Count; i++)
            {
                // Buttons are enabled with colliders on but not yet pressable. UpdateSummonButton
                // then enables or disables each one every fixed step.
                buttons[i].FilledButton.AllowPress = false;
                buttons[i].FilledButton.enabled = true;
                buttons[i].summonControl = this;

                buttons[i].enabled = true;
                buttons[i].collider.enabled = true;
            }

            userProfile = userProfileMgr.GetSelectedProfile();
            if (!tutorialMode)
            {
                summonList = userProfile.SelectedSummonArmy;
            }
            else
            {
                // Six entries, one per cooldown slot. "Lock" marks an empty slot, so only index 2
                // can be summoned.
                summonList = new List<string>();
                summonList.Add("Lock");
                summonList.Add("Lock");
                summonList.Add("G01");
                summonList.Add("Lock");
                summonList.Add("Lock");
                summonList.Add("Lock");
            }

            // Six slots, all starting at zero so every slot is ready at once. IsSummonIndexInRange
            // checks player cooldown indexes against this count.
            coolDownTimer = new List<float>();
            coolDownTimer.Add(0f);
            coolDownTimer.Add(0f);
            coolDownTimer.Add(0f);
            coolDownTimer.Add(0f);
            coolDownTimer.Add(0f);
            coolDownTimer.Add(0f);

            // Removed again in OnExit, so network summons are only handled while this state is
            // active.
            Manager.PhotonNetworkManager.CustomEventHandler += HandleResponseSummonUnit;

            if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
            {
                enemyCoolDownTimer = new List<float>();
                enemyCoolDownTime = new List<float>();

                // This local shadows the summonList field and holds only the enemy's keys, which
                // SummonSetup has already cleared of "Lock" entries in FakePVP.
                List<string> summonList = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
                float strongestPrice = 0;


                for (int i = 0; i < summonList.Count; ++i)
                {
                    string key = summonList[i];
                    Definition def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);
                    float price = float.Parse((string) def.AttributeMap["requireMP"], CultureInfo.InvariantCulture);

                    enemyCoolDownTimer.Add(0f);
                    enemyCoolDownTime.Add(float.Parse(def.GetAttributeValue("coolDownTime"), CultureInfo.InvariantCulture));

                    // The strict > keeps the first of equally priced units. With prices 50, 120
                    // and 120, strongestUnit becomes 1. If no price exceeds 0, strongestUnit keeps
                    // its prior value (0 by default).
                    if (price > strongestPrice)
                    {
                        strongestPrice = price;
                        strongestUnit = i;
                    }
                }
            }
        }

        public override void OnUpdate()
        {
            
            // The simulated enemy only runs in FakePVP mode.
            if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
            {
                timeRemaining -= Time.deltaTime;

                // When the timer runs out, a random summon is attempted and the timer is redrawn.
                // On every other frame the strongest unit is attempted instead, so it is summoned
                // as soon as its cooldown ends and UnitManager allows it.
                if (timeRemaining<0f)
                {
                    timeRemaining = UnityEngine.Random.Range (4f,6f);
                    EnemyRandomSummon ();
                }
                else
                {
                
                    string summonKey = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy[strongestUnit];

                    if (enemyCoolDownTimer[strongestUnit] <= 0f &&
                        unitManager.AbleSummonUnit(UnitOwner.Enemy, summonKey))
                    {
                        // The cooldown restarts before spawning, so the same slot is not tried
                        // again on the next frame.
                        enemyCoolDownTimer[strongestUnit] = enemyCoolDownTime[strongestUnit];

                        Definition def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);
                        string name = unitManager.GetNextSummonUnitName(UnitOwner.Enemy, summonKey);

                        unitManager.UnitSpawn(name, def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
                    }
                
                }
            }
        }

        public override void OnExit()
        {
            // Stops network summon responses from reaching this action once the state is left.
            Manager.PhotonNetworkManager.CustomEventHandler -= HandleResponseSummonUnit;

            //summonButtons == null mean that
            //summon and hero summon button has never init before
            if (heroSummonButtons != null && summonButtons != null)
            {
                List<SummonButton> buttons = new List<SummonButton>(heroSummonButtons);
                buttons.AddRange(summonButtons);

                // Each button is unbound from this action, made unpressable, has its fill
                // triggered off and its label cleared.
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].summonControl = null;

                    buttons[i].FilledButton.allowPress = false;
                    buttons[i].FilledButton.TriggerButton(false);

                    buttons[i].FilledButton.Label.text = string.Empty;
                }

                for (int i = 0; i < coolDownTimer.Count; i++)
                {
                    // All player slots are set back to ready.
                    coolDownTimer[i] = 0f;
                }
            }
        }

        

        /// <summary>
        /// Tries to summon the unit in summonList[summonIndex] using cooldown slot
        /// coolDownTimerIndex. The unit must be affordable or allowed, the slot's cooldown done,
        /// and summoning not locked. The spawned object is returned only outside PVP. In PVP the
        /// result is always null, even when the host spawns locally.
        /// </summary>
        public GameObject PressedSummonButton(int summonIndex, int coolDownTimerIndex)
        {
            if (unitManager.AbleSummonUnit(summonList[summonIndex])
                && coolDownTimer[coolDownTimerIndex] <= 0f
                && summonInterval.Value != SUMMON_LOCK)
            {
                //PVP mode, master handle the response and send to the other client
                if (userProfile.GameMode == GamePlayMode.PVP)
                {
                    //first request summon
                    Hashtable requestData = new Hashtable();
                    // The payload carries the allow flag and both indexes, so the receiver can
                    // repeat the same summon.
                    requestData.Add(ParamKeySummonEvent.AllowSummon, true);
                    requestData.Add(ParamKeySummonEvent.SummonIndex, summonIndex);
                    requestData.Add(ParamKeySummonEvent.CoolDownTimerIndex, coolDownTimerIndex);

                    // The host spawns its own unit as Player and tells the other side to spawn it
                    // as Enemy at the same world position.
                    if (Manager.PhotonNetworkManager.IsHost())
                    {
                        GameObject summonUnit = SummonUnit(summonIndex, coolDownTimerIndex, UnitOwner.Player);

                        requestData.Add(ParamKeySummonEvent.UnitOwner, UnitOwner.Enemy);
                        requestData.Add(ParamKeySummonEvent.SummonPosition, summonUnit.transform.position);

                        Manager.ResponseManager.SendResponseSummon(requestData);
                    }
                    else
                    {
                        //note! transform.position reset when send
                        requestData.Add(ParamKeySummonEvent.UnitOwner, UnitOwner.Player);
                        // A client spawns nothing here and sends a zero position.
                        requestData.Add(ParamKeySummonEvent.SummonPosition, Vector3.zero);

                        Manager.RequestManager.SendRequestSummon(requestData);
                    }
                }
                else
                {
                    return SummonUnit(summonIndex, coolDownTimerIndex, UnitOwner.Player);
                }
            }

            return null;
        }

        /// <summary>
        /// Spawns one unit for the given owner. For the player it also starts that slot's cooldown:
        /// a hero button waits for the hero's death, while a unit button fills for its
        /// coolDownTime. Enemy spawns take their key from the enemy profile's list at summonIndex.
        /// A sound effect plays only when an object was spawned.
        /// </summary>
        public GameObject SummonUnit(int summonIndex, int coolDownTimerIndex, UnitOwner unitOwner)
        {
            GameObject go = null;

            if (unitOwner == UnitOwner.Player)
            {
                go = unitManager.UnitSpawn(summonList[summonIndex]);
                Debug.Log("Key:" + summonList[summonIndex]);

                List<SummonButton> buttons = new List<SummonButton>(heroSummonButtons);
                buttons.AddRange(summonButtons);

                foreach (SummonButton button in buttons)
                {
                    // Every button whose SummonIndex matches gets its cooldown started.
                    if (button.SummonIndex == summonIndex)
                    {
                        //CAUTION! Index magic number! know summon index
                        if (coolDownTimerIndex < heroSummonButtons.Length)
                        {
                            ((AutoHeroSummonButton)button).TweenBGColor.enabled = false;

                            // The cast to Hero requires the spawned character on a hero slot to be
                            // a Hero. Its life regen is set to zero, and its death event drives
                            // the button's cooldown.
                            Character chr = go.GetComponentInChildren<Character>();
                            chr.unitDeadEvent += ((AutoHeroSummonButton)button).CoolDownButton;
                            ((Hero)chr).LifeRegenRate = 0f;
                        }
                        else
                        {
                            // Example: with two hero buttons, coolDownTimerIndex 3 is a unit
                            // button. Its fill and its timer both start from the button's
                            // coolDownTime, e.g. 5 seconds.
                            button.FilledButton.TriggerButton(true);
                            button.FilledButton.FillDuration = button.coolDownTime;
                            coolDownTimer[coolDownTimerIndex] = button.coolDownTime;
                        }
                    }
                }


                // In FakePVP each player summon also gives the enemy one random summon attempt.
                if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
                {
                    EnemyRandomSummon ();
                }

            }
            else
            {
                string summonKey = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy[summonIndex];
                Definition def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);

                go = unitManager.UnitSpawn(def, unitManager.GetNextSpawnPosition(def, unitOwner), unitOwner);
            }

            if (go != null)
            {
                Manager.Audio.SoundControl.PlaySFX(2, false);
            }

            return go;
        }
        /// <summary>
        /// Index in the enemy summon list of the unit with the highest "requireMP", set in OnEnter.
        /// </summary>
        private int strongestUnit;

        /// <summary>
        /// Picks a uniform index from 0 to Count-1 (Unity's integer Range excludes the maximum). If
        /// that slot is cooling down or not allowed, nothing is summoned and no other slot is
        /// tried.
        /// </summary>
        private void EnemyRandomSummon()
        {
            List<string> summonList = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
            int randomIndex = Random.Range(0, summonList.Count);

            string summonKey = summonList[randomIndex];
            
            
            if (enemyCoolDownTimer[randomIndex] <= 0f &&
                unitManager.AbleSummonUnit(UnitOwner.Enemy, summonKey))
            {
                enemyCoolDownTimer[randomIndex] = enemyCoolDownTime[randomIndex];

                Definition def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonKey);
                string name = unitManager.GetNextSummonUnitName(UnitOwner.Enemy, summonKey);

                unitManager.UnitSpawn(name, def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
            }
        }

        public override void OnFixedUpdate()
        {
            // The null check covers calls before OnEnter has created the timers.
            if (coolDownTimer != null)
            {
                for (int i = 0; i < coolDownTimer.Count; i++)
                {
                    // Timers freeze while summoning is locked. A timer can go below zero by up to
                    // one step, which is why the checks use <= 0.
                    if (coolDownTimer[i] > 0f && Fsm.GetFsmFloat("summonInterval").Value != SUMMON_LOCK)
                    {
                        coolDownTimer[i] -= Time.deltaTime;
                    }
                }
            }

            // Button states are refreshed every fixed step, after the timers change.
            UpdateSummonButton();

            // Enemy timers exist only in FakePVP, so they are counted down only in that mode.
            if (userProfile.GameMode == GamePlayMode.FakePVP)
            {
                for (int i = 0; i < enemyCoolDownTimer.Count; i++)
                {
                    if (enemyCoolDownTimer[i] > 0f && Fsm.GetFsmFloat("summonInterval").Value != SUMMON_LOCK)
                    {
                        enemyCoolDownTimer[i] -= Time.deltaTime;
                    }
                }
            }
        }

        private void UpdateSummonButton()
        {
            // The order here does not matter, because each button is handled on its own.
            List<SummonButton> buttons = new List<SummonButton>(summonButtons);
            buttons.AddRange(heroSummonButtons);

            for (int i = 0; i < buttons.Count; i++)
            {
                // A summonIndex of -1 marks a "Lock" slot set by SummonSetup, which never gets
                // enabled.
                if (buttons[i].summonIndex == -1) continue;

                // A button is enabled only when its unit can be summoned, it is not filling and
                // summoning is not locked. Otherwise it is also made unpressable.
                if (unitManager.AbleSummonUnit(summonList[buttons[i].summonIndex])
                    && !buttons[i].FilledButton.filling
                    && Fsm.GetFsmFloat("summonInterval").Value != SUMMON_LOCK)
                {
                    buttons[i].DisableButton(false);
                }
                else
                {
                    buttons[i].FilledButton.allowPress = false;
                    buttons[i].DisableButton(true);
                }
            }
        }

        /// <summary>
        /// Handles incoming Photon custom events and acts only on summon responses. Payload keys
        /// read: 0 is the success flag, 1 the owner, 2 the summon index and 3 the cooldown slot.
        /// </summary>
        public void HandleResponseSummonUnit(byte eventCode, Hashtable evData)
        {
            if (!Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.SummonUnit, evData))
            {
                return;
            }
			
			// PHOTON-ERROR //
			if(!evData.ContainsKey(0) || !evData.ContainsKey(4) ||
				!evData.ContainsKey(2) || !evData.ContainsKey(3))
			{
				Debug.Log("request missing parameter");
				Debug.Log(!evData.ContainsKey(0));
				Debug.Log(!evData.ContainsKey(4));
				Debug.Log(!evData.ContainsKey(2));
				Debug.Log(!evData.ContainsKey(3));
				return;
			}
			
            // A false success flag means nothing is summoned.
            bool success = (bool)evData[0];
            if (success)
            {
                int summonIndex = (int)evData[2];
                int coolDownTimerIndex = (int)evData[3];
                UnitOwner unitOwner = (UnitOwner)(int)evData[1];

                // The indexes come from the network, so they are range-checked before being used
                // to index lists.
                if (!IsSummonIndexInRange(summonIndex, coolDownTimerIndex, unitOwner))
                {
                    Debug.Log("request summon index out of range");
                    return;
                }

                Debug.Log("Client summon " + summonList[summonIndex] + " " + unitOwner);

                SummonUnit(summonIndex, coolDownTimerIndex, unitOwner);
            }

        }

        /// <summary>
        /// Every summonIndex must be valid in the player's summonList. For the player, the cooldown
        /// slot must also be inside coolDownTimer. For the enemy, summonIndex must also be below
        /// the enemy list's count. Example: player list 6, enemy list 3, summonIndex 4 as Enemy
        /// gives false.
        /// </summary>
        private bool IsSummonIndexInRange(int summonIndex, int coolDownTimerIndex, UnitOwner unitOwner)
        {
            if (summonList == null || summonIndex < 0 || summonIndex >= summonList.Count)
            {
                return false;
            }

            if (unitOwner == UnitOwner.Player)
            {
                return coolDownTimer != null && coolDownTimerIndex >= 0 && coolDownTimerIndex < coolDownTimer.Count;
            }

            List<string> enemySummonList = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
            return enemySummonList != null && summonIndex < enemySummonList.Count;
        }

        bool trigger;

        /// <summary>
        /// Draws a debug panel of spawn buttons.
        /// </summary>
        public void OnGUI2()
        {
            // Both buttons toggle the same flag, so either one opens or closes both columns.
            if (GUI.Button(new Rect(0, 250, 80, 40), "Army"))
            {
                trigger = !trigger;
            }
            if (GUI.Button(new Rect(Screen.width - 80, 250, 80, 40), "Enemy"))
            {
                trigger = !trigger;
            }
                if (trigger)
                {



                // Each row is 50 px tall. The content height of (count + 1) × 50 leaves one extra
                // row for the "All" button.
                scrollViewVector = GUI.BeginScrollView(
                    new Rect(0, 300, 80, 200),
                    scrollViewVector,
                    new Rect(0, 0, 80, (Manager.ArmyUnitConfig.GetArmuUnitList().Count + 1) * 50)
                );

                //summon
                int i = 0;
                foreach(Definition def in Manager.ArmyUnitConfig.GetArmuUnitList())
                {
                    // Only definitions whose unitType is "SummonUnit" get a button, and only they
                    // advance the row index i.
                    if ((string)def.AttributeMap["unitType"] == "SummonUnit")
                    {

                        if (GUI.Button(new Rect(0, 50 * i, 80, 40), def.Key))
                        {
                            spawnCount++;

                            // Names are the key plus a two-digit counter, e.g. key G01 with
                            // spawnCount 7 gives "G0107".
                            unitManager.UnitSpawn(def.Key + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Player), UnitOwner.Player);
                        }

                        i++;
                    }

                }
                //all
                if (GUI.Button(new Rect(0, 50 * i + 1, 80, 40), "All"))
                {
                    foreach(Definition def in Manager.ArmyUnitConfig.GetArmuUnitList())
                    {
                        if ((string)def.AttributeMap["unitType"] == "SummonUnit")
                        {
                            spawnCount++;
                            unitManager.UnitSpawn(def.Key + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Player), UnitOwner.Player);
                        }
                    }
                }


                GUI.EndScrollView();

                scrollViewVector2 = GUI.BeginScrollView(
                    new Rect(Screen.width - 80, 300, 80, 200),
                    scrollViewVector2,
                    new Rect(0, 0, 80, (Manager.ArmyUnitConfig.GetEnemyUnitList().Count + 1) * 50)
                    );

                i = 0;
                // Every enemy definition gets a row. Single spawns insert "_" before the counter,
                // while "All" spawns do not.
                foreach(Definition def in Manager.ArmyUnitConfig.GetEnemyUnitList())
                {
                    if (GUI.Button(new Rect(0, 50 * i, 80, 40), def.Key))
                    {

                        spawnCount++;
                        unitManager.UnitSpawn(def.Key + "_" + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);


                    }

                    i++;
                }
                //all
                if (GUI.Button(new Rect(0, 50 * i + 1, 80, 40), "All"))
                {
                    foreach(Definition def in Manager.ArmyUnitConfig.GetEnemyUnitList())
                    {
                        spawnCount++;
                        unitManager.UnitSpawn(def.Key + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
                    }
                }


                GUI.EndScrollView();

            }
        }
    }
}

/*
 * Prepares the summon buttons before play. Hero buttons and then unit buttons are numbered
 * consecutively, and each button is matched by position to the player's selected summon list. Each
 * slot is then set up with its unit, shown empty, or locked. The "summonInterval" FSM variable is
 * loaded from the game config, and hero buttons use it as their cooldown limit. Every button is
 * left disabled with its collider off until SummonControl turns them on. In FakePVP the enemy list
 * is also compacted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Main Game")]
    [Tooltip("Setup summon UI")]
    public class SummonSetup : FsmStateAction
    {
        /// <summary>
        /// The target object must carry the UnitManager used to test whether each unit can be
        /// summoned.
        /// </summary>
        [Tooltip("Find Unit Manager to summon unit")]
        public FsmOwnerDefault UnitManagerObject;

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(UnitManagerObject);
            UnitManager _unitManager = go.GetComponent<UnitManager>();

            UserProfile _userProfile = Manager.UserProfileManager.GetSelectedProfile();
            AutoHeroSummonButton[] heroSummonButtons = GameObject.Find("AutoHeroControl").GetComponentsInChildren<AutoHeroSummonButton>();
            SummonButton[] summonButtons = GameObject.Find("SummonControl").GetComponentsInChildren<SummonButton>();

            // Hero buttons first, then unit buttons, the same order SummonControl builds, so the
            // indexes agree.
            List<SummonButton> buttons = new List<SummonButton>(heroSummonButtons);
            buttons.AddRange(summonButtons);

            Definition gameDef = Manager.GameConfig.GetDefinitionByInternalKey("game");
            FsmFloat summonInterval = Fsm.GetFsmFloat("summonInterval");
            summonInterval.Value = float.Parse((string) gameDef.AttributeMap["summonCoolDownTime"], CultureInfo.InvariantCulture);
            

            List<string> summonList = _userProfile.SelectedSummonArmy;
            
            // Moves a unit out of slot 1 into an empty slot 0, e.g. [Lock, G01, ...] becomes [G01,
            // Lock, ...].
            if (summonList[0] == "Lock" && summonList[1] != "Lock")
            {
                summonList[0] = summonList[1];
                summonList[1] = "Lock";
            }


            // summonList[i] is read for every button, so the list needs at least as many entries
            // as there are buttons.
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].coolDownTimerIndex = i;
                buttons[i].summonIndex = i;

                if (i<heroSummonButtons.Length)
				{
					((AutoHeroSummonButton)buttons[i]).CoolDownTimerLimit = summonInterval.Value;
				}

                if (summonList[i].Equals("Lock"))
                {
                    // -1 makes SummonControl skip this button when refreshing.
                    buttons[i].summonIndex = -1;

                    // Example with 2 hero buttons and a SummonLimit of 3: "Lock" slots at indexes
                    // 2–4 show as empty, while those at index 5 and above, or on hero buttons,
                    // show as locked.
                    if (i >= heroSummonButtons.Length &&
                        i < heroSummonButtons.Length + _userProfile.SummonLimit)
                    {
                        buttons[i].EmptyButton();
                    }
                    else
                    {
                        buttons[i].LockButton();
                    }

                }
                else
                {
                    Definition def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonList[i]);

                    buttons[i].SetupButton(def);

                    // Hero buttons always start enabled; unit buttons start enabled only if
                    // UnitManager allows their unit.
                    if (_unitManager.AbleSummonUnit(summonList[i]) ||
                        i < heroSummonButtons.Length)
                    {
                        buttons[i].DisableButton(false);
                    }
                    else
                    {
                        buttons[i].DisableButton(true);
                    }
                }

                // Buttons stay inert until SummonControl.OnEnter enables them and their colliders.
                buttons[i].enabled = false;
                buttons[i].collider.enabled = false;
            }

            Debug.Log("Finish load SummonSetup ");

            if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
            {
                ShrinkEnemySummonList();
            }


        }

        /// <summary>
        /// Shrink the enemy summon list. ex:[Lock G01, Lock, G02] -> [G01 G02]
        /// </summary>
        private void ShrinkEnemySummonList()
        {
            // Compacts a copy and then writes it back, so the enemy list's indexes line up with
            // SummonControl's enemy cooldown lists.
            List<string> summonList = new List<string>(Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy);

            for (int i = 0; i < summonList.Count; )
            {
                if (summonList[i].Equals("Lock"))
                {
                    summonList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }


            Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy = summonList;

        }
    }
}

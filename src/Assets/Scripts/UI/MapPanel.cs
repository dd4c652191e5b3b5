/*
 * Drives the dungeon-selection map. On wake it reads the selected profile, colours and enables one
 * button per dungeon by unlock state, and queues either a new-dungeon notice or a rating prompt.
 * Tapping a dungeon fills a popup with one instantiated button per stage, and only the unlocked
 * ones are registered in stageButtons. Tapping a registered button writes the dungeon and stage
 * into the profile and loads the upgrade scene. Click handlers are attached in OnEnable and
 * detached in OnDisable, and HideMapPopup is what clears and destroys a popup's stage buttons
 * before another is built.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MapPanel : MonoBehaviour
{
    private UserProfileManager userProfileMgr;
    private UserProfile userProfile;
    private DungeonConfiguration config;
    private Definition def;

    /// <summary>
    /// 1-based id of the furthest dungeon reached and its last stage, capped at 20 in Init. Both
    /// place the arrow and the new label.
    /// </summary>
    private int lastDungeon;
    private int lastStage;
    /// <summary>
    /// 1-based id of the dungeon whose popup was opened last. ShowMapPopup sets it and
    /// HandleStageButtonClick copies it into the profile.
    /// </summary>
    private int currentDungeon;
    private int totalLevel;
    private bool comingSoon;

    [SerializeField]
    private GameObject backButton;

    [SerializeField]
    private GameObject continueButton;

    [SerializeField]
    private GameObject rewardButton;

    /// <summary>
    /// Indexed by dungeon id minus one, so element 0 is dungeon 1.
    /// </summary>
    [SerializeField]
    private GameObject[] mapButtons;

    [SerializeField]
    private GameObject popup;

    [SerializeField]
    private GameObject stageButtonPrefab;

    [SerializeField]
    private Transform stageButtonParent;

    [SerializeField]
    private UILabel stageName;

    [SerializeField]
    private Transform stageArrow;

    [SerializeField]
    private Transform newLabel;

    [SerializeField]
    private PVPAlert pvpAlert;

    [SerializeField]
    private UISprite pvpArrow;

    /// <summary>
    /// Maps each unlocked stage button of the open popup to its 0-based stage index. HideMapPopup
    /// empties it.
    /// </summary>
    private Dictionary<GameObject, int> stageButtons;

    private int lastTouchLevel;
    private bool showLevels = false;

    /// <summary>
    /// Caches the managers and the selected profile before Init runs, because Init reads
    /// userProfile.
    /// </summary>
    private void Awake()
    {
        config = Manager.DungeonConfig;
        userProfileMgr = Manager.UserProfileManager;
        userProfile = userProfileMgr.GetSelectedProfile();
        stageButtons = new Dictionary<GameObject, int>();

        Init();
    }

    private void Start()
    {
        RefreshRewardButton();
    }

    private void Update()
    {
        // Requests the credit balance on every frame in which no popup is showing.
        if (!Manager.PopupManager.IsShowing)
        {
            Manager.M2Wrapper.GetCredits();
        }


        // Escape unwinds one layer per press: first an open global popup, then the stage popup,
        // and only then the scene's back action.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopupManager popupMgr = Manager.PopupManager;
            if (popupMgr.IsShowing)
            {
                popupMgr.HideLastPopup();
            }
            else if (popup.active)
            {
                stageName.enabled = false;
                HideMapPopup();
            }
            else
            {
                Manager.SceneManager.OnClickBack();
            }          
        }
    }

    private void Init()
    {
        Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVE;

        currentDungeon = userProfile.CurrentDungeon;
        lastDungeon = userProfile.GetLastDungeon();
        lastStage = userProfile.GetLastStage(lastDungeon);
        // Capping at 20 keeps the new-label slot computed in ShowMapPopup within column 4, row 3
        // of the 5-wide grid, since (20 - 1) % 5 = 4 and (20 - 1) / 5 = 3.
        if (lastStage > 20) {
            lastStage = 20;
        }
        Debug.Log("CurrentStage " + userProfile.CurrentDungeon + "-" + userProfile.CurrentStage);
        Debug.Log("lastDungeon " + lastDungeon + "-" + lastStage);

        // Moves the arrow onto the button of the last dungeon reached. This is skipped when that
        // id is larger than the number of map buttons.
        if (lastDungeon - 1 < mapButtons.Length) {
            stageArrow.localPosition = mapButtons[lastDungeon - 1].transform.localPosition;
        }

        int totalDungeon = Manager.DungeonConfig.GetTotalDungeons();

        // Visits only dungeons that have both a button and a config entry.
        for (int i = 0; i < mapButtons.Length && i < totalDungeon; i++)
        {
            GameObject button = mapButtons[i];
            if (button != null)
            {
                // Unlocked dungeons get a white, active button.
                if (userProfile.IsDungeonUnlocked(i + 1))
                {
                    var btn = button.GetComponent<UIImageButton>();
                    btn.target.color = Color.white;
                    button.active = true;
                }
                else
                {
                    UIImageButton btn = button.GetComponent<UIImageButton>();
                    // IsDungeonUnlocked(i) checks the previous dungeon's 1-based id. With dungeons
                    // 1 to 3 unlocked, dungeon 4 turns grey and dungeon 5 black, and both are
                    // deactivated.
                    if (userProfile.IsDungeonUnlocked(i))
                    {
                        btn.target.color = Color.grey;
                    }
                    else
                    {
                        btn.target.color = Color.black;
                    }
                    button.active = false;
                }
            }
        }

        Debug.Log("lastDungeon:" + lastDungeon + " UnlockNotif:" + userProfile.UnlockNotificationDungeon);

        // A dungeon newer than the one last announced gets the unlock notice; otherwise the rating
        // prompt may run, so the two never start together. Starting by name lets the preceding
        // StopCoroutine(string) cancel an earlier run.
        if (lastDungeon > userProfile.UnlockNotificationDungeon)
        {
            StopCoroutine("ShowNewDungeonMessage");
            StartCoroutine("ShowNewDungeonMessage");
        }
        else
        {
            StopCoroutine("DisplayRatingPopup");
            StartCoroutine("DisplayRatingPopup");            
        }
    }

    /// <summary>
    /// Re-evaluates the reward button whenever the app pauses or resumes, so its state catches up
    /// after the app returns.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        RefreshRewardButton();
    }

    /// <summary>
    /// Shows the reward button, and runs its scale and alpha tweens, only while a daily reward is
    /// available. Either tween may be absent and is then skipped.
    /// </summary>
    private void RefreshRewardButton()
    {
        var hasDaily = Manager.DailyRewardManager.HasDailyReward();
        rewardButton.SetActiveRecursively(hasDaily);

        var tween = rewardButton.GetComponent<TweenScale>();

        if (null != tween)
        {
            tween.enabled = hasDaily;
        }

        var alpha = rewardButton.GetComponentInChildren<TweenAlpha>();

        if (null != alpha)
        {
            alpha.enabled = hasDaily;
        }
    }

    /// <summary>
    /// OnDisable removes exactly these handlers, so an enable/disable cycle leaves one subscription
    /// per button instead of stacking duplicates.
    /// </summary>
    private void OnEnable()
    {
        UIButtonEventDispatcher dispatcher;

        // back
        dispatcher = backButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null) {
            dispatcher.ClickHandler += HandleBackButtonClick;
        }

        dispatcher = continueButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null) {
            dispatcher.ClickHandler += HandleContinueButtonClick;
        }

        dispatcher = rewardButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null) {
            dispatcher.ClickHandler += HandleRewardButtonClick;
        }

        dispatcher = pvpAlert.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null) {
            dispatcher.ClickHandler += HandlePVPButtonClick;
        }

        // All map buttons share HandleMapButtonClick, which tells them apart by their position in
        // mapButtons.
        foreach (GameObject mapButton in mapButtons)
        {
            if (mapButton != null)
            {
                dispatcher = mapButton.GetComponent<UIButtonEventDispatcher>();
                if (dispatcher != null) {
                    dispatcher.ClickHandler += HandleMapButtonClick;
                }
            }
        }        
    }

    /// <summary>
    /// Mirrors OnEnable, null-checking each referenced object before reaching its dispatcher.
    /// </summary>
    private void OnDisable()
    {
        if (backButton != null)
        {
            UIButtonEventDispatcher dispatcher = backButton.GetComponent<UIButtonEventDispatcher>();
            if (dispatcher != null)
            {
                dispatcher.ClickHandler -= HandleBackButtonClick;
            }
        }

        if (continueButton != null)
        {
            UIButtonEventDispatcher dispatcher = continueButton.GetComponent<UIButtonEventDispatcher>();
            if (dispatcher != null) {
                dispatcher.ClickHandler -= HandleContinueButtonClick;
            }
        }

        if (rewardButton != null)
        {
            UIButtonEventDispatcher dispatcher = rewardButton.GetComponent<UIButtonEventDispatcher>();
            if (dispatcher != null) {
                dispatcher.ClickHandler -= HandleRewardButtonClick;
            }
        }

        if (pvpAlert != null)
        {
            UIButtonEventDispatcher dispatcher = pvpAlert.GetComponent<UIButtonEventDispatcher>();
            if (dispatcher != null) {
                dispatcher.ClickHandler -= HandlePVPButtonClick;
            }
        }

        foreach (GameObject mapButton in mapButtons)
        {
            if (mapButton != null)
            {
                UIButtonEventDispatcher dispatcher = mapButton.GetComponent<UIButtonEventDispatcher>();
                if (dispatcher != null) {
                    dispatcher.ClickHandler -= HandleMapButtonClick;
                }
            }
        }
    }

    /// <summary>
    /// Same precedence as Escape in Update, except that a global popup is not checked.
    /// </summary>
    private void HandleBackButtonClick(GameObject sender)
    {
        if (popup.active)
        {
            stageName.enabled = false;
            HideMapPopup();
        }
        else
        {
            Manager.SceneManager.OnClickBack();
        }
    }

    /// <summary>
    /// Enters the upgrade scene with whatever dungeon and stage the profile already holds.
    /// </summary>
    private void HandleContinueButtonClick(GameObject sender)
    {
        userProfile.GameMode = GamePlayMode.PVE;
        Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
    }

    /// <summary>
    /// Hides the button straight away. RefreshRewardButton shows it again on the next pause or
    /// resume if a reward is still available.
    /// </summary>
    private void HandleRewardButtonClick(GameObject sender)
    {
        Manager.DailyRewardManager.ShowDailyRewardPopup();
        rewardButton.SetActiveRecursively(false);
    }

    private void HandlePVPButtonClick(GameObject sender)
    {
        Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Lobby);
    }

    /// <summary>
    /// Turns the sender's array index into a 1-based dungeon id. A sender that is not in mapButtons
    /// is ignored.
    /// </summary>
    private void HandleMapButtonClick(GameObject sender)
    {
        for (int i = 0; i < mapButtons.Length; i++)
        {
            if (sender == mapButtons[i])
            {
                ShowMapPopup(i + 1);
                return;
            }
        }
    }

    private void ShowMapPopup(int mapId)
    {
        currentDungeon = mapId;
        int totalStages = Manager.DungeonConfig.GetTotalStages(mapId);

        Definition dungeonDef = Manager.DungeonConfig.getDungeonSetting(mapId);
        // A missing nameKey reads as null from the attribute map, and the stage-name label then
        // keeps its previous state.
        if (dungeonDef.AttributeMap["nameKey"] != null)
        {
            stageName.enabled = true;
            stageName.text = Localization.instance.Get(dungeonDef.GetAttributeValue("nameKey"));
        }


        for (var i = 0; i < totalStages; i++)
        {
            // Instantiate
            GameObject stageButton = Instantiate(stageButtonPrefab) as GameObject;
            // Zero-padded names such as 009 and 010 sort alphabetically in the same order as the
            // stage numbers.
            stageButton.name = i.ToString("000");
            Transform t = stageButton.transform;
            // Setting the parent keeps the world scale, so the local scale is reset afterwards to
            // undo any scaling inherited from the parent.
            t.parent = stageButtonParent;
            t.localScale = Vector3.one;

            // Preset the label
            UILabel label = stageButton.GetComponentInChildren<UILabel>();
            label.text = string.Empty + (i + 1);

            // Only unlocked stages get a click handler and a dictionary entry, so
            // HandleStageButtonClick never looks up a locked button. Locked buttons are disabled
            // and their labels greyed.
            if (userProfile.IsStageUnlocked(mapId, i + 1))
            {
                // Attach click handler
                UIButtonEventDispatcher dispatcher;
                dispatcher = stageButton.GetComponent<UIButtonEventDispatcher>();
                if (dispatcher != null)
                {
                    dispatcher.ClickHandler += HandleStageButtonClick;
                }

                // Register
                stageButtons.Add(stageButton, i);
            }
            else
            {
                stageButton.GetComponent<UIButton>().isEnabled = false;
                label.color = Color.gray;
            }
        }

        // Table auto-arrangement
        UITable table = stageButtonParent.GetComponent<UITable>();
        // Arranges the newly added children in the table's layout.
        if (table != null)
        {
            table.Reposition();
        }

        popup.SetActiveRecursively(true);


        // The new label marks lastStage, and only in the furthest dungeon's popup while its
        // LevelProgress is below 21. Slots are 110 units apart, 5 per row. For lastStage 7 that
        // gives column 6 % 5 = 1 and row 6 / 5 = 1, an offset of +140 in x and -130 in y from
        // stageButtonParent.
        if (mapId == lastDungeon && userProfile.LevelProgress[lastDungeon] < 21) {
            newLabel.gameObject.active = true;

            newLabel.localPosition = new Vector3(
                stageButtonParent.localPosition.x + ((lastStage - 1) % 5) * 110 +30,
                stageButtonParent.localPosition.y - ((lastStage - 1) / 5) * 110 - 20,
                -2);
        } else {
            newLabel.gameObject.active = false;
        }
    }

    /// <summary>
    /// Stored indices are 0-based, so index 0 becomes CurrentStage 1. The dungeon comes from the
    /// most recent ShowMapPopup.
    /// </summary>
    private void HandleStageButtonClick(GameObject sender)
    {
        int stageNumber = stageButtons[sender];
        userProfile.CurrentDungeon = currentDungeon;
        userProfile.CurrentStage = stageNumber + 1;
        userProfile.GameMode = GamePlayMode.PVE;
        Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
    }

    /// <summary>
    /// Clears the lookup and destroys every child of stageButtonParent. Destroy takes effect at the
    /// end of the frame, so the loop still visits every child.
    /// </summary>
    private void HideMapPopup()
    {
        newLabel.gameObject.active = false;

        // Unregister and destroy objects
        stageButtons.Clear();

        foreach (Transform t in stageButtonParent)
        {
            Destroy(t.gameObject);
        }

        popup.SetActiveRecursively(false);
    }

    #region New Dungeon Popup

    /// <summary>
    /// Waits 0.3 s and then builds a message popup. An UnlockNotificationDungeon of 0 shows the PVP
    /// arena reminder and turns on the PVP arrow; any other value shows the configured image, name
    /// and description of lastDungeon.
    /// </summary>
    IEnumerator ShowNewDungeonMessage()
    {
        yield return new WaitForSeconds(0.3f);
        Debug.Log("ShowNewDungeonMessage");
        Localization loc = Localization.instance;

        Definition dunDef = config.getDungeonSetting(lastDungeon);

        Hashtable attMap = new Hashtable();

        if (userProfile.UnlockNotificationDungeon == 0)
        {
            attMap.Add("Image", "btn_PVP");
            attMap.Add("ImageText", "[00FFFF]" + loc.Get("txt_PVPArena"));
            attMap.Add("Message", loc.Get("txt_RemindPVP"));
            // While RecRewardList lacks the entry 8, a reward banner is added and the title is
            // hidden.
            if (!Manager.UserProfileManager.RecRewardList.Contains("8"))
            {
                attMap.Add("BannerVisible", "true");
                attMap.Add("Banner", "PVP_banner");
                attMap.Add("BannerText", loc.Get("txt_PVPRewardHints"));
                attMap.Add("TitleVisible", "false");
            }


            pvpAlert.showArrow = true;
            pvpArrow.enabled = true;
        }
        else
        {
            attMap.Add("Image", dunDef.GetAttributeValue("image"));
            attMap.Add("ImageText", "[00FFFF]" + loc.Get(dunDef.GetAttributeValue("nameKey")));
            attMap.Add("Message", loc.Get(dunDef.GetAttributeValue("descKey")));

            pvpAlert.showArrow = false;
        }

        attMap.Add("OKButtonLabel", loc.Get("txt_OK"));
        attMap.Add("Title", loc.Get("txt_Unlock"));
        attMap.Add("OKButtonPosition", "318,5");

        Definition msgDef = new Definition(((int)PopupType.Massage).ToString());
        msgDef.AttributeMap = attMap;

        Manager.PopupManager.ShowPopup(ConfirmUnlockDungeon, msgDef);

        Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Unlock);

        // Recording lastDungeon as announced and saving makes the condition in Init false on later
        // visits, so each newly reached dungeon is announced once. Nothing is recorded while
        // comingSoon is set.
        if (!comingSoon)
        {
            userProfile.UnlockNotificationDungeon = lastDungeon;
            userProfile.SaveUserProfile();
        }
    }

    public void ConfirmUnlockDungeon(PopupResponse response)
    {
    }

    #endregion

    private void OnGUI2()
    {
        string levelBtnText;

        if (!showLevels)
        {
            levelBtnText = "Shows Levels";
        }
        else
        {
            levelBtnText = "Hide Levels";
        }

        // Show Levels
        if (GUI.Button(new Rect(Screen.width / 2 + 10, 10, 150, 30), levelBtnText))
        {
            showLevels = !showLevels;
        }

        if (!showLevels)
        {
            return;
        }

        Vector2 origin = new Vector2(Screen.width / 2 - 225, 50);

        GUI.Label(new Rect(110, 10, 200, 20), "Dungeon :" + (currentDungeon + 1));

        if (userProfileMgr != null && userProfileMgr.GetSelectedHero() != null)
        {
            GUI.Label(new Rect(Screen.width - 150, 10, 200, 20), "Selected Hero:" + userProfileMgr.GetSelectedHero());
        }

        if (lastTouchLevel != -1)
        {
            GUI.Label(new Rect(Screen.width / 2 - 150, 10, 150, 40), "Confirm to level " + lastTouchLevel + "?\ntap again to confirm");
        }

        totalLevel = Manager.LevelConfig.DefParser.GetTotalChildren();
        int totalDungeon = Manager.DungeonConfig.GetTotalDungeons();

        for (int i = 0; i < totalDungeon; i++)
        {
            Definition dungeonDef = Manager.DungeonConfig.getDungeonSetting(i + 1);
            Definition levelsDef = (Definition)dungeonDef.ChildObjectMap["levelConfig"];

            if (levelsDef != null)
            {
                int x = 0;
                for (int j = 1; j < levelsDef.AttributeMap.Keys.Count + 1; j++)
                {
                    int lvl = int.Parse((string)levelsDef.AttributeMap[j.ToString()]);
                    if (GUI.Button(new Rect(origin.x + 45 * (x % 10), origin.y + 45 * ((x / 10) + (i * (2))), 40, 40), "Lv " + lvl))
                    {
                        userProfile.CurrentDungeon = i + 1;
                        userProfile.CurrentStage = j;
                        lastTouchLevel = lvl;
                        userProfileMgr.GetSelectedProfile().SaveUserProfile();
                    }

                    x++;
                }
            }

        }
    }

    /// <summary>
    /// A RatingPopupPercentage of 0 ends the prompt for good. Otherwise, on a stage whose
    /// configured level is 5, 10 or 15, a uniform draw in [0, 1] below the percentage shows the
    /// prompt, so 0.4 shows it about 40% of the time.
    /// </summary>
    IEnumerator DisplayRatingPopup ()
    {
        yield return new WaitForSeconds(0.3f);

        UserProfileManager userProfileMgr = Manager.UserProfileManager;
        if (userProfileMgr.RatingPopupPercentage == 0) {
            yield break;
        }

        UserProfile userProfile = userProfileMgr.GetSelectedProfile();
        int level = Manager.DungeonConfig.GetStageLevel(userProfile.CurrentDungeon, userProfile.CurrentStage);
        Localization loc = Localization.instance;
        Debug.Log("DisplayRatingPopup - " + userProfileMgr.RatingPopupPercentage);
        Debug.Log("DisplayRatingPopup - " + level);

        switch (level) {
        case 5:
        case 10:
        case 15:
            float random = Random.Range(0, 1.0f);
            if (random < userProfileMgr.RatingPopupPercentage) {
                
                Debug.Log("DisplayRatingPopup - Popup");
                Hashtable attMap = new Hashtable();
                attMap.Add("Title", " ");
                attMap.Add("Message", loc.Get("txt_askRatingMsg"));
                attMap.Add("OKButtonLabel", loc.Get("txt_OK"));
                attMap.Add("CancelButtonLabel", loc.Get("txt_askMeLater"));
                attMap.Add("CloseButtonVisible", "false");
                attMap.Add("PopupIcon", "icon_caution");
                Definition msgDef = new Definition(((int)PopupType.Massage).ToString());
                msgDef.AttributeMap = attMap;
                Manager.PopupManager.ShowPopup(PressRatingPopup, msgDef);
            }

        break;
        }
    }

    /// <summary>
    /// Confirm sets the percentage to 0, which stops DisplayRatingPopup, and opens one of two store
    /// listings depending on which store Manager.CurrentStore names. Cancel or Close halve the
    /// value and zero it once it falls below 0.25. Starting from 0.8, a first refusal gives 0.4 and
    /// a second gives 0.2, which is zeroed.
    /// </summary>
    public void PressRatingPopup (PopupResponse response) {
        UserProfileManager userProfileMgr = Manager.UserProfileManager;
        switch (response) {
        case PopupResponse.Confirm:
            userProfileMgr.RatingPopupPercentage = 0;
            if (Manager.CurrentStore == System.Enum.GetName(typeof(Manager.Store), Manager.Store.Google)) {
                Application.OpenURL("market://details?id=com.galrelix.google.garfieldDefense2");
            } else {
                Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.galrelix.amazon.garfieldDefense2");
            }
            break;
        case PopupResponse.Cancel:
        case PopupResponse.Close:
            userProfileMgr.RatingPopupPercentage *= 0.5f;
            if (userProfileMgr.RatingPopupPercentage < 0.25f) {
                userProfileMgr.RatingPopupPercentage = 0;
            }

            break;
        }
    }
}

/*
 * Runs the options screen. OnEnable wires every button and copies the stored volumes into the
 * sliders. The sound button slides sideways to reveal a volume panel, and back applies the volumes
 * and leaves. Slider changes write straight into UserProfileManager and reload the audio volume,
 * playing a sample when the value moved. The language button records the current language before
 * opening a language popup; the response either reloads this scene in the new language or restores
 * the recorded one.
 */
using UnityEngine;
using System.Collections;

public class OptionPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject achButton;

    [SerializeField]
    private GameObject backButton;

    [SerializeField]
    private GameObject soundButton;

    [SerializeField]
    private GameObject tutorialButton;

    [SerializeField]
    private GameObject languageButton;

    [SerializeField]
    private GameObject csButton;

    [SerializeField]
    private UIPanel soundSettingPanel;

    [SerializeField]
    private GameObject touchBlock;

    [SerializeField]
    private UISlider sfxSlider;

    [SerializeField]
    private UISlider bgmSlider;

    [SerializeField]
    private UILabel versionLabel;

    [SerializeField]
    private GameObject tutorialManagerPrefeb;

    [SerializeField]
    private TutorialManager tutorialManager;

    /// <summary>
    /// Last slider values. ApplySetting writes them back to the profile manager.
    /// </summary>
    private float sfxVolume = 0;
    private float bgmVolume = 0;
    private TweenPosition soundButtonTween;
    /// <summary>
    /// Flips only when the slide tween ends, so it describes the panel's settled state.
    /// </summary>
    private bool showingSoundsetting = false;

    /// <summary>
    /// Language in effect when the language popup opened, used to detect a change or to undo one.
    /// </summary>
    private GameLanguage orgLanguage;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopupManager popupMgr = Manager.PopupManager;
            if (popupMgr.IsShowing)
            {
                popupMgr.HideLastPopup();
            }
            else
            {
                Manager.SceneManager.OnClickBack();
            }
        }
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        versionLabel.text = Manager.Version;

        UIButtonEventDispatcher dispatcher;

        // Achievements
        dispatcher = achButton.GetComponent<UIButtonEventDispatcher>();
        // The achievements button is wired only when Manager.CurrentStore names the store checked
        // here. For any other store it is hidden.
        if (dispatcher != null)
        {
            if (Manager.CurrentStore == System.Enum.GetName(typeof(Manager.Store), Manager.Store.Amazon))
            {
                dispatcher.ClickHandler += HandleAchButtonClick;
            }
            else
            {
                achButton.SetActiveRecursively(false);
            }
        }

        // Back
        dispatcher = backButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null) {
            dispatcher.ClickHandler += HandleBackButtonClick;
        }

        dispatcher = soundButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null) {
            dispatcher.ClickHandler += HandleSoundButtonClick;
        }

        // Cached for TriggerShowSoundSetting, which retargets and restarts this tween.
        soundButtonTween = soundButton.GetComponent<TweenPosition>();

        dispatcher = tutorialButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null)
        {
            dispatcher.ClickHandler += HandleTutorialButtonClick;
        }

        dispatcher = languageButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null)
        {
            dispatcher.ClickHandler += LanguageButtonClick;
        }

        dispatcher = csButton.GetComponent<UIButtonEventDispatcher>();
        if (dispatcher != null)
        {
            dispatcher.ClickHandler += HandleCSButtonClick;
        }

        ResetUI();
    }

    /// <summary>
    /// Copies the stored volumes into the sliders. The panel's visibility follows
    /// showingSoundsetting, which starts false.
    /// </summary>
    private void ResetUI()
    {
        sfxVolume = Manager.UserProfileManager.SoundEffectVolume;
        sfxSlider.sliderValue = sfxVolume;

        bgmVolume = Manager.UserProfileManager.BackgroundMusicVolume;
        bgmSlider.sliderValue = bgmVolume;

        soundSettingPanel.enabled = showingSoundsetting;

    }

    /// <summary>
    /// Plays a warning sound at the new volume only when it differs from the stored one, as an
    /// audible preview, then stores it and reloads the audio volumes.
    /// </summary>
    private void OnSFXSliderChange(float stepValue)
    {
        sfxVolume = stepValue;
        if (Manager.UserProfileManager.SoundEffectVolume != sfxVolume)
        {
            Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Warning, sfxVolume);
        }
        Manager.UserProfileManager.SoundEffectVolume = sfxVolume;

        Debug.Log("SFX Volume: " + sfxVolume);

        Manager.Audio.ReloadSoundVolume();
    }

    /// <summary>
    /// Replays the background music at the new volume only when it differs from the stored one.
    /// </summary>
    private void OnBGMSliderChange(float stepValue)
    {
        bgmVolume = stepValue;

        if (Manager.UserProfileManager.BackgroundMusicVolume != bgmVolume)
        {
            Manager.Audio.SoundControl.PlayBGMWithVolume(bgmVolume);
        }

        Manager.UserProfileManager.BackgroundMusicVolume = bgmVolume;
        Manager.Audio.ReloadSoundVolume();
    }

    /// <summary>
    /// Disables the sound button's collider so that no second tap lands mid-slide. Opening moves it
    /// from x 0 to x -220 and closing reverses that. The panel stays hidden while it moves.
    /// </summary>
    private void TriggerShowSoundSetting()
    {
        soundButton.collider.enabled = false;

        if (!showingSoundsetting)
        {
            soundButtonTween.from = new Vector3(0, 100, 0);
            soundButtonTween.to = new Vector3(-220, 100, 0);
        }
        else
        {
            soundButtonTween.to = new Vector3(0, 100, 0);
            soundButtonTween.from = new Vector3(-220, 100, 0);
        }
        soundButtonTween.Reset();
        soundButtonTween.enabled = true;
        soundSettingPanel.enabled = false;
    }

    /// <summary>
    /// Completes the toggle begun in TriggerShowSoundSetting: it flips the state, re-enables the
    /// button, and shows the panel only when opened. The touch-block collider is enabled only while
    /// the panel is closed.
    /// </summary>
    private void SoundButtonTweenEnd()
    {
        showingSoundsetting = !showingSoundsetting;
        soundButton.collider.enabled = true;
        touchBlock.collider.enabled = !showingSoundsetting;
        soundSettingPanel.enabled = showingSoundsetting;
    }

    private void HandleAchButtonClick(GameObject sender)
    {
        if (Manager.CurrentStore == System.Enum.GetName(typeof(Manager.Store), Manager.Store.Amazon))
        {
            GameCircle.showAchievementsOverlay();
        }
    }

    private void HandleBackButtonClick(GameObject sender){
        ApplySetting();
        Debug.Log("HandleBackButtonClick");
        Manager.SceneManager.OnClickBack();
    }

    private void HandleSoundButtonClick(GameObject sender)
    {
        TriggerShowSoundSetting();
        Debug.Log("HandleSoundButtonClick");
    }

    /// <summary>
    /// Starts closing an open sound panel, then loads the game scene in PVE mode with the tutorial
    /// manager enabled.
    /// </summary>
    private void HandleTutorialButtonClick(GameObject sender)
    {
        if (showingSoundsetting)
        {
            TriggerShowSoundSetting();
        }

        Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVE;
        tutorialManager.enabled = true;
        Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
    }

    private void LanguageButtonClick(GameObject sender)
    {
        if (showingSoundsetting)
        {
            TriggerShowSoundSetting();
        }

        // Recorded before the popup opens so that LanguageResponse can tell whether the chosen
        // language changed.
        orgLanguage = Manager.UserProfileManager.CurrentLanguage;
        Hashtable attMap = new Hashtable();
        attMap.Add("Title", Localization.instance.Get("txt_Language") + " - [00FFFF]" + Localization.instance.Get("txt_Eng"));
        attMap.Add("OKButtonLabel", Localization.instance.Get("txt_OK"));
        attMap.Add("CancelButtonLabel", Localization.instance.Get("txt_Cancel"));
        attMap.Add("CloseButtonVisible", "False");
        Definition msgDef = new Definition(((int)PopupType.Language).ToString());
        msgDef.AttributeMap = attMap;

        Manager.PopupManager.ShowPopup(LanguageResponse, msgDef);
    }

    private void HandleCSButtonClick(GameObject sender){
        Manager.M2Wrapper.ShowCustomerSupport();
    }

    /// <summary>
    /// Writes a volume back only when it differs, then reloads the audio volumes in any case.
    /// </summary>
    private void ApplySetting()
    {
        Debug.Log("ApplySetting");
        if (Manager.UserProfileManager.BackgroundMusicVolume != bgmVolume)
        {
            Manager.UserProfileManager.BackgroundMusicVolume = bgmVolume;
        }

        if (Manager.UserProfileManager.SoundEffectVolume != sfxVolume)
        {
            Manager.UserProfileManager.SoundEffectVolume = sfxVolume;
        }

        Manager.Audio.ReloadSoundVolume();
    }
    /// <summary>
    /// On Confirm with a changed language, Localization is switched to the enum name and the
    /// options scene reloads to show the new text. Cancel and Close restore the recorded language,
    /// undoing any change made while the popup was open.
    /// </summary>
    private void LanguageResponse(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Confirm:
                Debug.Log("Manager.UserProfileManager.CurrentLanguage = " + System.Enum.GetName(typeof(GameLanguage), Manager.UserProfileManager.CurrentLanguage));
                Debug.Log("orgLanguage = " + System.Enum.GetName(typeof(GameLanguage), orgLanguage));
                if (orgLanguage != Manager.UserProfileManager.CurrentLanguage)
                {
                    Localization.instance.currentLanguage = System.Enum.GetName(typeof(GameLanguage), Manager.UserProfileManager.CurrentLanguage);
                    Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
                }
                break;
            case PopupResponse.Cancel:
                Manager.UserProfileManager.CurrentLanguage = orgLanguage;
                break;
            case PopupResponse.Close:
                Manager.UserProfileManager.CurrentLanguage = orgLanguage;
                break;
        }
    }

}

/*
 * Plays the opening animation with background music and hands off when it ends or is skipped. A
 * profile that has passed the tutorial goes to the profile scene; otherwise LoadTutorialScene
 * saves the profile and loads the game scene with the tutorial manager enabled. Escape closes a
 * popup first and otherwise tries to skip, which works only between EnableSkip and DisableSkip.
 */
using UnityEngine;

public class OpeningEventListener : MonoBehaviour 
{
	private Animation opening;

	[SerializeField]
	private TutorialManager tutorialManager;
	/// <summary>
	/// Set when a skip froze playback, so StartTutorial's Cancel branch can resume it.
	/// </summary>
	private bool isPaused;
    private bool canSkip;
	// Use this for initialization
	void Awake () 
    {
        opening = GetComponent<Animation>();
        Manager.Audio.PlayBackgroundMusic(Manager.Audio.SoundControl.BgmSound, false);
	}
	
	// Update is called once per frame
	void Update () 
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
                SkipAnimation();
            }
        } 
	}

    public void EnableSkip()
    {
        canSkip = true;
    }

    public void DisableSkip()
    {
        canSkip = false;
    }

    public void AnimationStart()
    {
        
    }

    /// <summary>
    /// Freezes every animation state at its current frame by zeroing its speed before the scene
    /// changes.
    /// </summary>
    public void AnimationEnd() 
    {
        foreach (AnimationState state in opening)
        {
            state.speed = 0f;
        }

        if (Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial)
        {
            Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.UserProfile);
        }
        else
        {
            LoadTutorialScene();
        }
    }

    /// <summary>
    /// Ignored unless EnableSkip has been called more recently than DisableSkip.
    /// </summary>
    public void SkipAnimation()
    {
        if (canSkip)
        {
            isPaused = true;
            foreach (AnimationState state in opening)
            {
                state.speed = 0f;
            }

            LoadTutorialScene();
        }
    }

    /// <summary>
    /// Marks the opening as watched and saves before loading, so the flag is stored before the
    /// scene changes.
    /// </summary>
    public void LoadTutorialScene()
    {
        Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVE;
        Manager.UserProfileManager.GetSelectedProfile().isWatchedOpening = true;
        Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();
        opening.Stop();

        if (!Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial)
        {
            tutorialManager.enabled = true;
        }
        Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);        
    }

    public void StartTutorial(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Confirm:
                LoadTutorialScene();
                break;
            // Cancel resumes a frozen animation at normal speed; with nothing frozen it goes on to
            // the game scene anyway.
            case PopupResponse.Cancel:
                if (isPaused)
                {
                    isPaused = false;
                    foreach (AnimationState state in opening)
                    {
                        state.speed = 1f;
                    }
                }
                else
                {
                    LoadTutorialScene();
                }
                break;
        }
    }
}

/*
 * Runs the in-game pause popup. SetupPopUp fills captions from a Definition, and Show plays a
 * scale tween whose named callback hands control to the popup manager. The buttons lead to resume,
 * restart or exit, and each reports its own response to the caller's handler: Cancel for resume,
 * Confirm for restart and Close for exit. Restart and exit first open a second, confirmation popup
 * and set isShowingAlert, so Escape then closes that alert instead of the pause popup. FinishHide
 * destroys the object, so each instance is shown only once.
 */
using UnityEngine;
using System.Collections;
using System.Xml.XPath;
using System;
using System.Globalization;

public class PausePopup : PopupController
{
	[SerializeField]
	UISprite screenPlane;

	[SerializeField]
	UILabel title;
	[SerializeField]
	UILabel continueButtonLabel;
	[SerializeField]
	UILabel restartButtonLabel;
	[SerializeField]
	UILabel exitButtonLabel;
	[SerializeField]
	GameObject continueButton;
	[SerializeField]
	GameObject restartButton;
	[SerializeField]
	GameObject exitButton;

	[SerializeField]
	TweenScaleWithBounce animationObject;

	Definition def;
	/// <summary>
	/// True while a restart or exit confirmation opened from here is up; it is cleared by Escape or
	/// by that popup's Cancel or Close response.
	/// </summary>
	bool isShowingAlert;

	bool pressWin = false;

	void Update() 
	{
	 	// Escape is ignored while the show or hide tween runs, because isReady is false then.
	 	if (isShowing && isReady && Input.GetKeyDown(KeyCode.Escape))
		{
			if (isShowingAlert)
			{
				isShowingAlert = false;
				// Escape closes the confirmation popup on top instead of resuming the game.
				Manager.PopupManager.HideLastPopup();
			}
			else
			{
				ResumeGame();
			}
		}
	}

	public override PopupType GetPopupType() 
	{
		return PopupType.Pause;
	}
	
	// read definition attributes into button captions and status
	public override void SetupPopUp(PopupHandler pHandler, Definition pDef)
	{
		this.responseHandler = pHandler;
		this.def = pDef;

		// The attribute has the form "x,y" in invariant-culture numbers; for example, "0,-40"
		// places the tween object at (0, -40, -1). Any other number of parts leaves the position
		// unchanged, and a non-numeric part makes float.Parse throw.
		if (pDef.AttributeMap["PopupPosition"] != null)
		{
            string[] position = pDef.GetAttributeValue("PopupPosition").Split(',');
            if (position.Length == 2) {
                this.animationObject.transform.localPosition = new Vector3(
                    float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), -1);
            }
		}
		
		if (pDef.AttributeMap["Title"] != null)
		{        
    		this.title.text = pDef.GetAttributeValue("Title");
		}
		if (pDef.AttributeMap["ContinueButtonLabel"] != null)
		{            
            this.continueButtonLabel.text = pDef.GetAttributeValue("ContinueButtonLabel");    
		}
		if (pDef.AttributeMap["ExitButtonLabel"] != null)
		{
			this.exitButtonLabel.text = pDef.GetAttributeValue("ExitButtonLabel");
		}
		// The scene is compared by its enum name string. The tutorial has no restart, so that
		// button is hidden and the other two are spread to x = -120 and x = 120.
		if (Manager.SceneManager.CurrentScene.ToString() == Enum.GetName(typeof(Scene), Scene.Tutorial))
		{
			//disable restart button
			restartButton.gameObject.SetActiveRecursively(false);
			//set new position of continue & exit button
			continueButton.transform.localPosition = new Vector3(-120, 0, 0);
			exitButton.transform.localPosition = new Vector3(120, 0, 0);
		}
		else {
			if (pDef.AttributeMap["RestartButtonLabel"] != null)
			{
				this.restartButtonLabel.text = pDef.GetAttributeValue("RestartButtonLabel");    
			}
		}
    	// Show sets this back to false until the show sequence ends and FinishShow sets it again.
    	isReady = true;
	}

	public override void Show()
	{
		GetComponent<UIPanel>().enabled = true;
		screenPlane.enabled = true;
		screenPlane.gameObject.active = true;
		isShowing = true; 
		
		isReady = false;
		
		// The tween calls the method named in callWhenFinished on eventReceiver, so renaming
		// OnShowAnimationEnd breaks the show sequence. With no tween assigned, the end step runs
		// at once.
		if (animationObject) {
			animationObject.eventReceiver = gameObject;
			animationObject.callWhenFinished = "OnShowAnimationEnd";
            animationObject.reverseTween = false;
			animationObject.Reset();
			animationObject.enabled = true;
		}
		else
		{
			OnShowAnimationEnd();
		}	
	}

	public override void Hide()
	{	
		screenPlane.enabled = false;
		isReady = false;
		
		if (animationObject) {
            animationObject.eventReceiver = gameObject;
            animationObject.callWhenFinished = "OnHideAnimationEnd";
            // Plays the same scale tween backwards and ends in OnHideAnimationEnd.
            animationObject.reverseTween = true;
			animationObject.Reset();
			animationObject.enabled = true;
		}
		else
		{
			OnHideAnimationEnd();
		}    
	
	}
	
	public override void FinishShow()
	{
		// Banner ads are loaded only once the popup has finished showing, and only when the ad
		// wrapper exists.
		if(Manager.M2Wrapper != null)
		Manager.M2Wrapper.LoadBannerAds();
		
		screenPlane.enabled = true;
		
		base.FinishShow();
	}
	
	public override void FinishHide()
	{
		if(Manager.M2Wrapper != null)
		Manager.M2Wrapper.HideBannerAds();
		
		GetComponent<UIPanel>().enabled = false;
		screenPlane.gameObject.active = false;

		base.FinishHide();

		// The object is destroyed after the base class has cleared isShowing and notified the
		// handler.
		Destroy(gameObject);
	}

	public void RestartPressed()
	{
        var locale = Localization.instance;
		
		if (isReady && isShowing) {
			// Builds a message-popup definition by hand; the Yes or No answer comes back through
			// ConfirmRestart.
			Hashtable data = new Hashtable();   		                 
			data.Add("Title", locale.Get("txt_Warning"));
			data.Add("Message", locale.Get("txt_RestartMsg"));
			data.Add(KEY_OK_BTN_LABEL, locale.Get("txt_Yes"));
			data.Add("CancelButtonLabel", locale.Get("txt_No"));
            data.Add("PopupIcon", "caution_title");
            
			// The definition's name is the popup type's numeric value, written as a string.
			Definition def = new Definition(((int)PopupType.Massage).ToString());
			def.AttributeMap = data;	
			Manager.PopupManager.ShowPopup(ConfirmRestart, def);        
			isShowingAlert = true;
		}
	}

	public void ResumeGame()
	{
		if (isReady && isShowing) {
			// Resume reports Cancel to the caller before the popup is hidden by its ticket.
			if (responseHandler != null) responseHandler(PopupResponse.Cancel);
			Manager.PopupManager.HidePopup(showTicket);     
		}
	}
	
	public void ExitPressed()
	{	var locale = Localization.instance;
		if (isReady && isShowing) {
			// In the tutorial, exit asks for no confirmation and goes straight to the confirmed
			// path.
			if (Manager.SceneManager.CurrentScene.ToString() == Enum.GetName(typeof(Scene), Scene.Tutorial))
			{
				ConfirmExit(PopupResponse.Confirm);
			}
			else {
			
				Hashtable data = new Hashtable();   		                 
				data.Add("Title", locale.Get("txt_CWarning"));		
				data.Add("Message", locale.Get("txt_ExitMsg"));
				data.Add(KEY_OK_BTN_LABEL, locale.Get("txt_Yes"));
				data.Add("CancelButtonLabel", locale.Get("txt_No"));
                data.Add("PopupIcon", "caution_title");
                
				Definition def = new Definition(((int)PopupType.Massage).ToString());  
				def.AttributeMap = data;	           
				Manager.PopupManager.ShowPopup(ConfirmExit, def); 	            		
				isShowingAlert = true;
			}
		}
	}

	void ConfirmExit(PopupResponse response)
	{
		switch (response) {
			case PopupResponse.Confirm:
				if (isReady && isShowing) {
					// Exit reports Close, not Confirm, so the caller can tell it apart from a
					// restart.
					if (responseHandler != null) responseHandler(PopupResponse.Close);
					Manager.PopupManager.HidePopup(showTicket);
				}
				// Leaving marks the tutorial as passed and saves the profile, but only if it was
				// not already passed.
				if (!Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial)
				{
					Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial = true;
					Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();
				}
				Debug.Log("LastScene :" + Enum.GetName(typeof(Scene), Manager.SceneManager.LastScene));
                // Returns to the options screen if the game was entered from there, and otherwise
                // to map selection. The scene load runs even when the pause popup was not ready to
                // hide.
                if (Manager.SceneManager.LastScene == Scene.Option)
                {
					Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
				}
				else {
					Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.MapSelection);	
				}
				break;
				
			case PopupResponse.Cancel:
			case PopupResponse.Close:
				// Declining leaves the pause popup open, and Escape resumes the game again.
				isShowingAlert = false;
				break;
		}

	}

	void ConfirmRestart(PopupResponse response)
	{
		switch (response) {
			case PopupResponse.Confirm:
				if (isReady && isShowing) {
					// Restart reports Confirm and then reloads the play scene.
					if (responseHandler != null) responseHandler(PopupResponse.Confirm);
					Manager.PopupManager.HidePopup(showTicket);
				}
                Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
				break;

			case PopupResponse.Cancel:
			case PopupResponse.Close:
				isShowingAlert = false;
				break;
		}

	}

    public void OnGUI2()
    {
        if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE)
        {
            GUI.color = new Color(0,0,0,0);
            if(GUI.Button(new Rect(Screen.width - 100, Screen.height / 2-50, 100, 100), "Win"))
            {
                pressWin = true;
                LevelManager lv = GameObject.Find("GameCore").GetComponent<LevelManager>();
                lv.ProcessGameEnd(PlayerWinLose.Win);
            }

            if (pressWin)
            {
                GUI.color = new Color(1,1,1, 1);
                GUI.Label(new Rect(Screen.width - 100, Screen.height / 2 - 50, 100, 100), "Pressed \"Win\"\nPress continue and wait to win");
            }
            
        }
    }

    

}

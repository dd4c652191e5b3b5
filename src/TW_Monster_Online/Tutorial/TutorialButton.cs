using UnityEngine;
using System.Collections;

using StringTable = System.Collections.Hashtable;

/// <summary>
/// Offers the tutorial from a button. A click opens a confirmation popup with a localized message
/// and OK label, keyed by the Massage popup type. Only Confirm acts, loading the Tutorial scene
/// behind a loading screen.
/// </summary>
public class TutorialButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

	void TutorialResponse(PopupResponse response) {
	
		switch (response) {
		case PopupResponse.Confirm:
            Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Tutorial);
			break; 
		case PopupResponse.Cancel:
			break;
		case PopupResponse.Close:
			break;
		}
	}
	
	void OnClick() {
		
		StringTable metaDataTable = new StringTable();
		metaDataTable.Add("Title" , " ");
		metaDataTable.Add("Message" , Localization.instance.Get("txt_StartTutorial"));
		metaDataTable.Add("OKButtonLabel" , Localization.instance.Get("txt_OK"));
		metaDataTable.Add("PopupIcon" , "caution_title");
		
		// The Definition's key is the numeric popup type as a string; the popup's text comes from
		// the AttributeMap set next.
		Definition definition = new Definition(((int)PopupType.Massage).ToString());
		definition.AttributeMap = metaDataTable;
		
		Manager.PopupManager.ShowPopup( new PopupController.PopupHandler(TutorialResponse) , definition);
	}
}

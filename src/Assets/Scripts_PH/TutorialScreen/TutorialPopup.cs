/*
 * Runs a step-by-step tutorial overlay whose steps come from the tutorial configuration for one
 * type and section. Each step is laid out as a chain of up to three moves: camera, then dialog
 * box, then pointer. Each move hands off through a tween finish callback (cameraMoveEnd,
 * dialogBoxMoveEnd, pointerMoveEnd) or directly when its start equals its target. All of them read
 * the step at tutorialIndex, so the index must not change while a chain is running. NextPressed
 * advances the index or closes with Confirm and Close, and SkipPressed closes with Cancel. Steps
 * are laid out only for InGame tutorials; for other types the list is loaded but LoadNextTutorial
 * does nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Globalization;

public class TutorialPopup : PopupController {

	public TutorialManagerOld manager;
	
	[SerializeField]
	private UISprite screenPlane;
	[SerializeField]
	private UISprite pointer;
	[SerializeField]
	private UISprite arrow;
	[SerializeField]
	private UILabel message;
	[SerializeField]
	private UIImageButton nextButton;
	[SerializeField]
	private UIImageButton skipButton;
	[SerializeField]
	private UILabel nextButtonLabel;
	[SerializeField]
	private UILabel skipButtonLabel;
	[SerializeField]
	private UISprite tutorSprite;
	[SerializeField]
	private TweenPosition dialogBox;
	[SerializeField]
	private UISprite tutorFace;
	private TutorialType tType;
	private Definition def;
	private TutorialConfiguration config;
	private UISpriteAnimationAdvanced pointerAni;
	private TweenPosition pointerTweener;
	private TweenPosition arrowTweener;
	private TweenPosition cameraTweener;
	private CameraMove cameraMove;
	private ArrayList tutorialList;
	private int tutorialIndex;
	public string tutorialName;
	public int tutorialID;
	/// <summary>
	/// Static, so the value is shared by every instance; each step resets the pointer to this
	/// sprite.
	/// </summary>
	public static string StartPointerSpriteName = "tap01";
	
	public override PopupType GetPopupType() {
		return PopupType.Tutorial;
	}

	public override void SetupPopUp(PopupHandler pHandler, Definition pDef) {
		// The null configuration is harmless, because the three-argument overload ignores pConfig
		// and uses Manager.TutorialConfig.
		SetupPopUp(pHandler, null, pDef);
	}
	
	public override void SetupPopUp(PopupHandler pHandler, Configuration pConfig, Definition pDef) {
		responseHandler = pHandler;
		def = pDef;
		
		config = Manager.TutorialConfig;
		// tutorialType is stored as an integer string and converted to the enum by its numeric
		// value.
		tType = (TutorialType)Enum.ToObject(typeof(TutorialType), int.Parse((string)def.AttributeMap["tutorialType"]));
		tutorialList = config.GetTutorialListBySection(tType, (string)def.AttributeMap["Section"]);
		if(tType == TutorialType.InGame) {
			cameraTweener = Camera.mainCamera.GetComponent<TweenPosition>();
			cameraMove = Camera.mainCamera.GetComponent<CameraMove>();
		}
		arrowTweener = arrow.GetComponent<TweenPosition>();
		pointerTweener = pointer.GetComponent<TweenPosition>();
		// Setting from and to to the same point makes the pointer tween move nothing until a step
		// assigns a real target.
		pointerTweener.from = new Vector3(700, 0, -1);
		pointerTweener.to = new Vector3(700, 0, -1);
		pointerAni = pointer.GetComponent<UISpriteAnimationAdvanced>();
		pointerAni.enabled = false;
		tutorialIndex = 0;
		LoadNextTutorial();
		
		isReady = true;
	}
	
	public override void Show() {
		GetComponent<UIPanel>().enabled = true;
		// No opening animation is played: the end handler runs immediately, and the screen plane
		// is enabled later in FinishShow.
		screenPlane.enabled = false;		
		screenPlane.gameObject.active = true;
		isShowing = true;
		isReady = false;
		
		OnShowAnimationEnd();
	}
	
	public override void Hide() {
		screenPlane.enabled = false;
		isReady = false;
		
		OnHideAnimationEnd();
	}

	#region IPopupController implementation

	public override void FinishShow ()
	{
		screenPlane.enabled = true;

		base.FinishShow ();
	}

	public override void FinishHide ()
	{
		GetComponent<UIPanel>().enabled = false;
		screenPlane.gameObject.active = false;
		
		base.FinishHide ();
		UnityEngine.GameObject.Destroy(this.gameObject);
	}

	#endregion

	private void LoadNextTutorial() {
		if(tType == TutorialType.InGame && tutorialList.Count > tutorialIndex) {
			// Every step widget is hidden first, so anything the new step does not define stays
			// hidden.
			pointerAni.enabled = false;	
			pointer.spriteName = StartPointerSpriteName;
			pointer.enabled = false;	
			arrow.enabled = false;	
			nextButton.gameObject.active = false;
			nextButton.target.enabled = false;
			nextButtonLabel.text = string.Empty;
			skipButton.gameObject.active = false;
			skipButton.target.enabled = false;
			skipButtonLabel.text = string.Empty;
			message.enabled = false;	
			
			Definition tDef = (Definition)tutorialList[tutorialIndex];
			
			tutorialID = tDef.Id;
			tutorialName = tDef.Key;
			
			if(tDef.AttributeMap["cameraXPosition"] != null) {
				cameraTweener.from = cameraTweener.transform.localPosition;
				// Only the camera's x changes; with the camera at (0,1,-10) and "3.5", the target
				// is (3.5,1,-10).
				float dest = float.Parse(tDef.GetAttributeValue("cameraXPosition"), CultureInfo.InvariantCulture);
				cameraTweener.to = new Vector3(dest, cameraTweener.transform.localPosition.y, cameraTweener.transform.localPosition.z);
				
				// When no move is needed, camera control is restored and the chain continues at
				// once. Otherwise CameraMove is off during the tween, so player input does not
				// compete with it.
				if(cameraTweener.to == cameraTweener.from) {
					cameraMove.enabled = true;
					cameraMoveEnd();
				}
				else {
					cameraMove.enabled = false;
					cameraTweener.eventReceiver = gameObject;
					cameraTweener.callWhenFinished = "cameraMoveEnd";
					cameraTweener.Reset();
					cameraTweener.enabled = true;
				}
			}
			else {
				cameraMoveEnd();
			}
		}
	}
	
	private void NextPressed() {
		// Each step that advances sends Confirm; after the last step the popup hides and sends
		// Confirm and then Close.
		tutorialIndex++;
		if(tutorialList.Count > tutorialIndex) {
			if(responseHandler != null) {
				responseHandler(PopupResponse.Confirm);
			}
			LoadNextTutorial();
		}
		else {
			cameraMove.enabled = true;
			Manager.PopupManager.HidePopup(showTicket);
			if(responseHandler != null) {
				responseHandler(PopupResponse.Confirm);
				responseHandler(PopupResponse.Close);
			}
		}
	}
	
	private void SkipPressed() {
		Manager.PopupManager.HidePopup(showTicket);
		if(responseHandler != null) {
			responseHandler(PopupResponse.Cancel);
		}
		Debug.Log(this.name + "- SkipPressed");
	}
	
	private void cameraMoveEnd() {
		Definition tDef = (Definition)tutorialList[tutorialIndex];
		if(tDef.AttributeMap["dialogPosition"] != null) {
			dialogBox.from = dialogBox.transform.localPosition;
			
			string [] pos = tDef.GetAttributeValue("dialogPosition").Split(',');
			
			// dialogPosition is "x,y". The first step slides in from x = 1280 at the target y, and
			// later steps start from the box's current position; any other format leaves the box
			// where it is.
			if(pos.Length == 2) {
				
				if(tutorialIndex == 0) {
					dialogBox.from = new Vector3(1280, float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
				}
				else {
					dialogBox.from = dialogBox.transform.localPosition;
				}
				dialogBox.to = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
			}
			else {
				dialogBox.from = dialogBox.transform.localPosition;
				dialogBox.to = dialogBox.from;
			}

			if(dialogBox.to == dialogBox.from) {
				dialogBoxMoveEnd();
			}
			else {
				dialogBox.duration = 0.1f;
				dialogBox.callWhenFinished = "dialogBoxMoveEnd";
				dialogBox.Reset();
				dialogBox.enabled = true;
			}
		}
		else {
			dialogBoxMoveEnd();
		}

	}
	
	private void dialogBoxMoveEnd() {
		// The box is snapped to the target because this method also runs when no tween played.
		dialogBox.transform.localPosition = dialogBox.to;
		Definition tDef = (Definition)tutorialList[tutorialIndex];

		if(tDef.AttributeMap["tutorFace"] != null) {
			tutorFace.spriteName = tDef.GetAttributeValue("tutorFace");
		}
		
		if(tDef.AttributeMap["message"] != null) {
			
			message.text = Localization.instance.Get(tDef.GetAttributeValue("message"));
			message.enabled = true;
		}
		if(tDef.AttributeMap["nextButtonLabel"] != null) {
			nextButtonLabel.text = tDef.GetAttributeValue("nextButtonLabel");
			nextButton.gameObject.active = true;
			nextButton.target.enabled = true;
		}
		if(tDef.AttributeMap["skipButtonLabel"] != null) {
			skipButtonLabel.text = tDef.GetAttributeValue("skipButtonLabel");
			skipButton.gameObject.active = true;
			skipButton.target.enabled = true;
		}
		if(tDef.AttributeMap["pointerPosition"] != null) {
			pointer.enabled = true;
			// On the first step the pointer starts at (750,-360) before moving to its target.
			if(tutorialIndex == 0) {
				pointer.transform.localPosition = new Vector3(750, -360, 0);
			}
			Vector3 pos = GetTargetPointFromString(tDef.GetAttributeValue("pointerPosition"), pointer.cachedTransform.position);
			if(tDef.AttributeMap["pointerMovement"] != null) {
				pointerTweener.from = pointerTweener.cachedTransform.localPosition;
				// The world-space target is converted into the parent's local space, since the
				// tween drives the local position.
				pointerTweener.to = pointer.cachedTransform.parent.InverseTransformPoint(pos);
				if(pointerTweener.to == pointerTweener.from) {
					pointerMoveEnd();
				}
				else {
					pointerTweener.callWhenFinished = "pointerMoveEnd";
					pointerTweener.Reset();
					pointerTweener.enabled = true;
				}
			}
			else {
				pointer.cachedTransform.position = pos;
				pointerMoveEnd();
			}
		
		}
		else {
			pointer.enabled = false;
		}
		if(tDef.AttributeMap["arrowPosition"] != null) {
			arrow.enabled = true;
			// The arrow is placed without a tween; arrowDirection is an angle in degrees around z.
			arrow.transform.position = GetTargetPointFromString(tDef.GetAttributeValue("arrowPosition"), arrow.cachedTransform.position);
			if(tDef.AttributeMap["arrowDirection"] != null) {
				float angle = float.Parse(tDef.GetAttributeValue("arrowDirection"), CultureInfo.InvariantCulture);
				arrow.transform.eulerAngles = new Vector3(0, 0, angle);
			}
		}
		else {
			arrow.enabled = false;
		}	
	}
	
	private void pointerMoveEnd() {
		// The step whose id is 8 keeps a static pointer with no ping-pong animation.
		if (tutorialID == 8) {
			return;
		}
		pointerAni.mode = UISpriteAnimationAdvanced.AnimationMode.PingPong;
		pointerAni.loop = true;
		pointerAni.enabled = true;
		Debug.Log(this.name + "- pointerMoveEnd");
	}
	
	private Vector3 GetTargetPointFromString(string src, Vector3 fallback) {
		// "UI:key" looks up a named point on manager, which must be set, and "Point:x,y" gives
		// coordinates with z 0; for example "Point:1.5,-2" gives (1.5,-2,0). Any other form
		// returns the fallback.
		string[] posSetting = src.Split(':');	
		if(posSetting.Length == 2) {
			if(posSetting[0] == "UI" && manager != null) {
				return manager.TutorialPointsObject[posSetting[1]].position;
			}
			else if(posSetting[0] == "Point") {
				string [] pos = posSetting[1].Split(',');
				return new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), 0);
			}
			return fallback;
		}
		else {
			return fallback;
		}
	}
}

/*
 * Shows a tutorial as a sequence of dialog steps: LoadPopUpDef reads the tutorial type and section
 * from the popup definition, fetches that section's step list from the tutorial configuration and
 * starts at step 0. Each step may slide the dialog box to a new position, after which
 * dialogBoxMoveEnd fills in the tutor face, the localized message and the next-button label.
 * NextPressed advances the shared tutorialIndex, then either reports Confirm and loads the next
 * step, or reports Close and hides the popup after the last step. Show and Hide skip animation and
 * call the end handlers directly; FinishHide destroys the GameObject.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Globalization;

public class DialogPopup : PopupController
{
	[SerializeField]
	private UISprite screenPlane;
	[SerializeField]
	private UILabel message;
	[SerializeField]
	private UIImageButton nextButton;
	[SerializeField]
	private UILabel nextButtonLabel;
	[SerializeField]
	private UISprite tutorSprite;
	[SerializeField]
	private TweenPosition dialogBox;
	private Definition def;
	private TutorialConfiguration config;
	private TutorialType tType;
	private ArrayList tutorialList;
	/// <summary>
	/// Index into tutorialList of the step on screen; LoadNextDialog and dialogBoxMoveEnd both read
	/// it, so it must stay within the list while a step loads.
	/// </summary>
	private int tutorialIndex;
	public string tutorialName;
	public int tutorialID;
	public TutorialManager manager;

	public override PopupType GetPopupType()
	{
		return PopupType.Tutorial;
	}

	/// <summary>
	/// Forwards with a null configuration; the three-argument overload uses Manager.TutorialConfig
	/// regardless of what it is passed.
	/// </summary>
	public override void SetupPopUp(PopupController.PopupHandler pHandler, Definition pDef)
	{
		this.SetupPopUp(pHandler, null, pDef);
	}

	public override void SetupPopUp(PopupController.PopupHandler pHandler, Configuration pConfig, Definition pDef)
	{
		this.responseHandler = pHandler;
		this.config = Manager.TutorialConfig;
		this.LoadPopUpDef(pDef);
	}

	public override void Show()
	{
		base.GetComponent<UIPanel>().enabled = true;
		this.screenPlane.enabled = false;
		this.screenPlane.gameObject.active = true;
		this.isShowing = true;
		this.isReady = false;
		this.OnShowAnimationEnd();
	}

	public override void Hide()
	{
		this.screenPlane.enabled = false;
		this.isReady = false;
		this.OnHideAnimationEnd();
	}

	public override void FinishShow()
	{
		this.screenPlane.enabled = true;
		base.FinishShow();
	}

	public override void FinishHide()
	{
		base.GetComponent<UIPanel>().enabled = false;
		this.screenPlane.gameObject.active = false;
		base.FinishHide();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void LoadPopUpDef(Definition pDef)
	{
		this.def = pDef;
		// tutorialType stores the enum's integer value as text; int.Parse throws if it is missing
		// or not a number.
		this.tType = (TutorialType)Enum.ToObject(typeof(TutorialType), int.Parse((string)this.def.AttributeMap["tutorialType"]));
		this.tutorialList = this.config.GetTutorialListBySection(this.tType, (string)this.def.AttributeMap["Section"]);
		this.tutorialIndex = 0;
		this.LoadNextDialog();
		this.isReady = true;
	}

	private void LoadNextDialog()
	{
		// Only InGame tutorials display steps; for other types, or once the list is used up,
		// nothing on screen changes.
		if (this.tType == TutorialType.InGame && this.tutorialList.Count > this.tutorialIndex)
		{
			// The next button and message stay hidden until the box reaches its position.
			this.nextButton.gameObject.active = false;
			this.nextButton.target.enabled = false;
			this.nextButtonLabel.text = string.Empty;
			this.message.enabled = false;
			Definition definition = (Definition)this.tutorialList[this.tutorialIndex];
			this.tutorialID = definition.Id;
			this.tutorialName = definition.Key;
			if (definition.AttributeMap["dialogPosition"] != null)
			{
				this.dialogBox.from = this.dialogBox.transform.localPosition;
				// dialogPosition is "x,y", parsed with the invariant culture.
				string[] position = definition.GetAttributeValue("dialogPosition").Split(new char[]
				{
					','
				});
				if (position.Length == 2)
				{
					// The first step slides in from x 1280 at the target height, so "-200,150"
					// moves from (1280,150) to (-200,150); later steps move from wherever the box
					// is now.
					if (this.tutorialIndex == 0)
					{
						this.dialogBox.from = new Vector3(1280f, float.Parse(position[1], CultureInfo.InvariantCulture), 0f);
					}
					else
					{
						this.dialogBox.from = this.dialogBox.transform.localPosition;
					}
					this.dialogBox.to = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), 0f);
				}
				else
				{
					// Any other number of parts leaves the box where it is.
					this.dialogBox.from = this.dialogBox.transform.localPosition;
					this.dialogBox.to = this.dialogBox.from;
				}
				// When no move is needed, the step is filled at once instead of waiting for a
				// tween callback.
				if (this.dialogBox.to == this.dialogBox.from)
				{
					this.dialogBoxMoveEnd();
				}
				else
				{
					// A 0.1 s move; the tween sends dialogBoxMoveEnd to this object when it
					// finishes.
					this.dialogBox.duration = 0.1f;
					this.dialogBox.eventReceiver = base.gameObject;
					this.dialogBox.callWhenFinished = "dialogBoxMoveEnd";
					this.dialogBox.Reset();
					this.dialogBox.enabled = true;
				}
			}
			else
			{
				this.dialogBoxMoveEnd();
			}
		}
	}

	private void dialogBoxMoveEnd()
	{
		// Snaps to the target so the final position is exact, whether or not a tween ran.
		this.dialogBox.transform.localPosition = this.dialogBox.to;
		Definition definition = (Definition)this.tutorialList[this.tutorialIndex];
		if (definition.AttributeMap["tutorFace"] != null)
		{
			this.tutorSprite.spriteName = definition.GetAttributeValue("tutorFace");
			this.tutorSprite.MakePixelPerfect();
		}
		if (definition.AttributeMap["message"] != null)
		{
			// With messageTag, the localized message is a format string whose {0} receives the
			// localized name of the selected hero.
			if (definition.AttributeMap["messageTag"] != null)
			{
				string heroNameKey = string.Empty;
				string selectedHero = Manager.UserProfileManager.GetSelectedHero();
				if (selectedHero == "Hero1")
				{
					heroNameKey = "txt_Hero01Name";
				}
				if (selectedHero == "Hero2")
				{
					heroNameKey = "txt_Hero02Name";
				}
				if (selectedHero == "Hero3")
				{
					heroNameKey = "txt_Hero03Name";
				}
				this.message.text = string.Format(Localization.instance.Get(definition.GetAttributeValue("message")), Localization.instance.Get(heroNameKey));
			}
			else
			{
				this.message.text = Localization.instance.Get(definition.GetAttributeValue("message"));
			}
			this.message.enabled = true;
		}
		// The next button reappears only for steps that define a label.
		if (definition.AttributeMap["nextButtonLabel"] != null)
		{
			this.nextButtonLabel.text = definition.GetAttributeValue("nextButtonLabel");
			this.nextButton.gameObject.active = true;
			this.nextButton.target.enabled = true;
		}
	}

	private void NextPressed()
	{
		// Confirm is reported before the next step loads; after the last step, Close is reported
		// and the popup is hidden by its show ticket.
		this.tutorialIndex++;
		if (this.tutorialList.Count > this.tutorialIndex)
		{
			if (this.responseHandler != null)
			{
				this.responseHandler(PopupResponse.Confirm);
			}
			this.LoadNextDialog();
		}
		else
		{
			if (this.responseHandler != null)
			{
				this.responseHandler(PopupResponse.Close);
			}
			Manager.PopupManager.HidePopup(this.showTicket);
		}
	}
}

/*
 * Base class for popups. Subclasses override Show, Hide and SetupPopUp, while the shared button
 * methods report a PopupResponse to responseHandler and ask PopupManager to hide the popup by its
 * showTicket. The isReady and isShowing flags gate every button press, so presses during
 * animations or after hiding do nothing.
 */
using UnityEngine;
using System.Xml.XPath;

public class PopupController : MonoBehaviour
{
	public delegate void PopupHandler(PopupResponse response);

	public const string KEY_OK_BTN_LABEL = "OKButtonLabel";
	
	/// <summary>
	/// Identifies this showing to PopupManager.HidePopup.
	/// </summary>
	public int showTicket;

	public PopupHandler responseHandler;

	protected bool skipAnimation;

	public bool SkipAnimation
	{
		get{ return skipAnimation; }
		set{ skipAnimation = value; }
	}

	protected bool isReady;

	public bool IsReady
	{
		get{ return isReady; }
		set{ isReady = value; }
	}

	protected bool isShowing;
	

	public virtual PopupType GetPopupType() 
	{
		return PopupType.None;
	}

	public virtual void Show() 
	{
		Debug.Log("Show");
	}
	
	public virtual void Hide() 
	{
		Debug.Log("Hide");
	}
	
	public virtual void OnShowAnimationEnd()
	{
		Manager.PopupManager.OnPopupShowFinished(this);
	}

	public virtual void OnHideAnimationEnd()
	{
		Manager.PopupManager.OnPopupHideFinished(this);
	}
	
	public virtual void FinishShow()
	{
		// Buttons start responding only here, once the show sequence completes.
		isReady = true;
		if (responseHandler != null) responseHandler(PopupResponse.FinishShow);
	}
	
	public virtual void FinishHide()
	{
		// Once isShowing is cleared, later button presses do nothing.
		isShowing = false;
		if (responseHandler != null) responseHandler(PopupResponse.FinishHide);
	}

	public virtual void SetupPopUp(PopupHandler pHandler, Definition pDef)
	{
		Debug.Log("SetupPopUp");		
	}

	public virtual void SetupPopUp(PopupHandler pHandler, Configuration pConfig, Definition pDef)
	{
		Debug.Log("SetupPopUp");
	}

	public virtual void ConfirmPressed()
	{
		if (isReady && isShowing) {
			// The handler hears the response before the hide starts.
			if (responseHandler != null) responseHandler(PopupResponse.Confirm);
			Manager.PopupManager.HidePopup(showTicket);
			Manager.M2Wrapper.GetCredits();
		}
	}

	public virtual void CancelPressed()
	{
		if (isReady && isShowing) {
			if (responseHandler != null) responseHandler(PopupResponse.Cancel);
			Manager.PopupManager.HidePopup(showTicket);
		}
	}
	
	public virtual void ClosePressed()
	{
		if (isReady && isShowing) {
			if (responseHandler != null) responseHandler(PopupResponse.Close);
			// Of the three button paths, only Close plays the close sound.
			Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.PopupClose);
			Manager.PopupManager.HidePopup(showTicket);
		}
	}
}

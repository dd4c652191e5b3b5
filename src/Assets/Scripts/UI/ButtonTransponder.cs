/*
 * Relays a button's click and press events either to the assigned delegate fields or, in message
 * mode, to a named method on another GameObject through Unity's SendMessage. In delegate mode
 * nothing happens when the matching delegate is unset.
 */
using UnityEngine;

public class ButtonTransponder : MonoBehaviour
{
	public enum ButtonMode {
		byDelegate,
		byMessage,		
	}
	
	public enum ButtonAction {
		onClick,
		onPress ,
		onRelease ,		
	}
	
	public delegate void ButtonReceiver() ;
	
	public ButtonMode mode ;
	public ButtonAction trigger ;
	public GameObject msgReceiver ;
	public string msgCall = string.Empty ;
	
	public ButtonReceiver onClickButton ;
	public ButtonReceiver onPressButton ;
	public ButtonReceiver onRelessButton ;
	
	public void OnClick()
	{
		if(mode == ButtonMode.byDelegate)
		{
			if(onClickButton != null)
			{
				onClickButton() ;
			}			
		}
		else if(mode == ButtonMode.byMessage) 
		{
			sendMsg(ButtonAction.onClick) ;
		}
	}
	
	public void onPress(bool isPressed)
	{
		if(isPressed)
		{
			if(mode == ButtonMode.byDelegate)
			{
				if(onRelessButton != null)
				{
					onRelessButton() ;
				}			
			}
			else if(mode == ButtonMode.byMessage) 
			{
				sendMsg(ButtonAction.onRelease) ;
			}		
		}
		else 
		{
			if(mode == ButtonMode.byDelegate)
			{
				if(onPressButton != null)
				{
					onPressButton() ;
				}			
			}
			else if(mode == ButtonMode.byMessage) 
			{
				sendMsg(ButtonAction.onPress) ;
			}	
		}
	}
	
	void sendMsg(ButtonAction action)
	{
		// Sends only when the event equals the one configured trigger, a receiver is set and a
		// method name is given. The button itself is passed as the argument, and
		// DontRequireReceiver suppresses the error when the receiver has no such method.
		if(trigger == action && msgReceiver != null && msgCall != string.Empty)
		{
			msgReceiver.SendMessage(msgCall, this, SendMessageOptions.DontRequireReceiver) ;
		}
	}
}

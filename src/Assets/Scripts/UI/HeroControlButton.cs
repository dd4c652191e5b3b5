/*
 * Turns presses on an on-screen left or right button into hero movement. Pressing sets the
 * matching direction, releasing sets None, and Move is called after either change.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;

public class HeroControlButton : MonoBehaviour {
		
	HeroControl heroControl;
	bool isReady;
	
	public bool isLeftButton = true;
	public bool disableControl = false;
	
	// Use this for initialization
	void Start () {
	}
	
	public HeroControl HeroController
	{
		get { return heroControl; }
		set 
		{
			heroControl = value;
			if(heroControl != null) {
				isReady = true;	
			}
		}
	}
		
	void OnPress(bool isPressed)
	{
		// Input is dropped until a non-null HeroController has been assigned, and while
		// disableControl is set.
		if(!isReady || disableControl)
		{
			return;
		}

		if(isPressed)
		{
			if(isLeftButton) {
				heroControl.HeroMoveDirection = Character.Direction.Left;
			}
			else {
				heroControl.HeroMoveDirection = Character.Direction.Right;			
			}
		}
		else
		{
			heroControl.HeroMoveDirection = Character.Direction.None;
		}		
		heroControl.Move();
	}
}

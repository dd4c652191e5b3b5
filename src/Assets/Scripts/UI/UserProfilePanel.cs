/*
 * Runs a three-hero selection carousel. The selected hero is full size and bright, the other two
 * are scaled to 0.8 and dimmed, and the arrows rotate the selection and tween the images into
 * their new slots. For the selected hero it shows stat pips, description, name sprite and level,
 * taken from the army unit config and the profile manager. It also wires back, continue and reset
 * buttons. On the first visit it calls Purchase with -20 gems and shows a gift popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserProfilePanel : MonoBehaviour
{
	const string IMAGE_STATUS_ON = "cookie_small";
	
	const string KEY_STATUS_HP = "hpStatus";
	const string KEY_STATUS_ATTACK = "attackStatus";
	const string KEY_STATUS_RANGE = "rangeStatus";
	
	[SerializeField] GameObject backButton;
	[SerializeField] GameObject continueButton;
	[SerializeField] GameObject leftButton;
	[SerializeField] GameObject rightButton;
	[SerializeField] GameObject resetButton;

	[SerializeField] tk2dSprite[] heroImages;
	[SerializeField] UILabel heroDesc;
	[SerializeField] UILabel heroInfo;
	[SerializeField] UISprite heroNameSp;
	[SerializeField] GameObject[] statusSpriteObject;
	
	List<TweenPosition> heroTweenPosition;
	List<Vector3> heroPosition;
	
	UserProfileManager userProfileMgr;
    Dictionary<string, List<int>> statusValue;
    Dictionary<int, List<UISprite>> statusSprites;
    int selectHeroIndex;
	
	public void Start()
	{
		userProfileMgr = Manager.UserProfileManager;
		
		// Hero keys take the form "Hero" plus a 1-based number, as ConvertIndexToHeroName builds
		// them. Substring(4) strips the prefix and the index becomes 0-based, so Hero2 gives 1. A
		// key in any other form makes int.Parse throw.
		selectHeroIndex = int.Parse(userProfileMgr.GetSelectedHero().Substring(4)) - 1 ;
		
		if(heroImages != null) 
		{
			// The slots are the images' starting local positions. Each tween is disabled so it
			// stays idle until AnimateHeroSprite enables it.
			heroTweenPosition = new List<TweenPosition>() ; 
			heroPosition = new List<Vector3>() ;
			for(int a = 0; a < heroImages.Length; a++)
			{
				heroTweenPosition.Add(heroImages[a].GetComponent<TweenPosition>()) ;
				heroTweenPosition[a].enabled = false ;
				heroPosition.Add(heroImages[a].transform.localPosition) ;
			}
		}
		// Image a goes to slot (a + 3 − selected) % 3. With selected 1, image 1 lands in slot 0,
		// image 2 in slot 1 and image 0 in slot 2. The formula assumes exactly three images.
		for(int a = 0; a < heroImages.Length; a++)
		{
			int i = (a + 3 - selectHeroIndex) % 3 ;
			heroImages[a].transform.localPosition = heroPosition[i] ;
			
			if(a == selectHeroIndex)
			{
				heroImages[a].transform.localScale = new Vector3(1, 1, 1) ;
				heroImages[a].color = new Color(1.0f, 1.0f, 1.0f) ;
			}
			else
			{
				heroImages[a].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f) ;
				heroImages[a].color = new Color(0.2509804f, 0.2509804f, 0.2509804f) ;				
			}
			
		}

		// statusValue caches the parsed stats for each hero key. statusSprites maps each stat row,
		// in statusSpriteObject order, to the child sprites used as pips.
		statusValue = new Dictionary<string, List<int>>() ;
		statusSprites = new Dictionary<int, List<UISprite>>();
        for (int i = 0; i < statusSpriteObject.Length; i++)
        {
            UISprite[] statusSprite = statusSpriteObject[i].GetComponentsInChildren<UISprite>();
            statusSprites.Add(i, new List<UISprite>(statusSprite));
        }

        // statusValue is still empty here, so this Add cannot meet a duplicate key.
        // SetupUserProfile checks ContainsKey before caching any other hero.
        AddStatusValue(userProfileMgr.GetSelectedHero());

        SetupUserProfile(selectHeroIndex);

        if (!Manager.UserProfileManager.ReceivedWelcomeGift)
        {
            // The flag is set before the gift, so any later Start skips this block for as long as
            // the flag stays true.
            Manager.UserProfileManager.ReceivedWelcomeGift = true;
            Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Message);
            Localization loc = Localization.instance;
            Manager.UpgradeManager.Purchase(BuyUnit.Gems, -20);
            System.Collections.Hashtable at = new System.Collections.Hashtable();
            at.Add("Title", loc.Get("txt_StartGameTitle"));
            at.Add("MessagePosition", "0,-150");
            at.Add("Message", loc.Get("txt_StartGameGift"));
            at.Add("Image", "icon_gems");
            at.Add("ImagePosition", "-50, -37");
            at.Add("ImageText", "X 20");
            at.Add("ImageTextPosition", "45, -40");

            at.Add("OKButtonLabel", loc.Get("txt_OK"));
            at.Add("CancelButtonVisible", "False");
            at.Add("CloseButtonVisible", "False");

            Definition def = new Definition(((int)PopupType.Massage).ToString());
            def.AttributeMap = at;
            Manager.PopupManager.ShowPopup(null, def);
        }
    }
	
	void Update()
	{
        // Calls GetCredits every frame for as long as no popup is showing.
        if(!Manager.PopupManager.IsShowing) 
		{
			Manager.M2Wrapper.GetCredits();
		}
		// Escape, which Unity also reports for the Android back key, closes the newest popup first
		// and leaves the screen only when no popup is open.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PopupManager pMgr = Manager.PopupManager;
			if (pMgr.IsShowing)
			{
				pMgr.HideLastPopup();
			}	
			else 
			{
				Manager.SceneManager.OnClickBack();
			}
		}
	}
	
	/// <summary>
	/// Subscribes the click handlers each time the panel is enabled, which Unity does before Start.
	/// Any button without a UIButtonEventDispatcher stays unwired.
	/// </summary>
	public void OnEnable() 
	{
		UIButtonEventDispatcher backBtn = backButton.GetComponent<UIButtonEventDispatcher>();
		if(backBtn != null) {
			backBtn.ClickHandler += HandleBackButtonClick;
		}
		
		UIButtonEventDispatcher continueBtn = continueButton.GetComponent<UIButtonEventDispatcher>();
		if(continueBtn != null) {
			continueBtn.ClickHandler += HandleContinueButtonClick;
		}		
			
		UIButtonEventDispatcher leftBtn = leftButton.GetComponent<UIButtonEventDispatcher>();
		if(leftBtn != null) {
			leftBtn.ClickHandler += OnClickArrowLeft;
		}				
		UIButtonEventDispatcher rightBtn = rightButton.GetComponent<UIButtonEventDispatcher>();
		if(rightBtn != null)
		{
			rightBtn.ClickHandler += OnClickArrowRight;
		}
		
		UIButtonEventDispatcher resetBtn = resetButton.GetComponent<UIButtonEventDispatcher>();
		if (resetBtn != null)
		{
			resetBtn.ClickHandler += HandleResetButtonClick;
		}
	}
	
	/// <summary>
	/// Makes the given index the selected hero in the profile manager and redraws the panel from
	/// the cached stats, the unit config and the hero's profile. Always returns true.
	/// </summary>
	public bool SetupUserProfile(int summonIndex) 
	{
		string heroName = ConvertIndexToHeroName(summonIndex) ;
		userProfileMgr.SetSelectedHero(heroName);
		
		UserProfile profile = userProfileMgr.GetSelectedProfile(); 
		
		if(! statusValue.ContainsKey(heroName))
		{
			AddStatusValue(heroName) ;
		}
		
		List<int> statusValueList = statusValue[heroName] ;
		for(int i = 0; i < statusValueList.Count; i++)
		{
			// Each stat is shown as up to three pips, and pip j is on when j < value. A value of 2
			// lights pips 0 and 1, and any value of 3 or more lights all three. Each stat row
			// needs at least three sprites.
			for(int j = 0; j < 3; j++)
			{
				statusSprites[i][j].enabled = j < statusValueList[i] ? true : false ;
			}
		}
		
		Definition def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(heroName);
		// The description key is the attribute value with "_long" appended. The name sprite's name
		// also goes through Localization, so each language can map to its own image.
		heroDesc.text = Localization.instance.Get(def.GetAttributeValue("Description") + "_long") ;
		Debug.Log("Hero Name:img_charName_" + heroName) ;
		heroNameSp.spriteName = Localization.instance.Get("img_charName_" + heroName) ;
		heroNameSp.MakePixelPerfect() ;
		heroInfo.text = Localization.instance.Get("txt_Level") + " " + profile.HeroLevel;
		
		return true;
	}
	
	public void OnLocalize(Localization loc) 
	{
        Debug.Log("OnLocalize called");
	}		
		
	/// <summary>
	/// Parses the hp, attack and range attributes, in that order, which match rows 0 to 2 of
	/// statusSprites. A missing or non-numeric attribute makes int.Parse throw, and so does adding
	/// a hero key that is already cached.
	/// </summary>
	void AddStatusValue(string heroKey)
	{
		ArmyUnitConfiguration armyConfig = Manager.ArmyUnitConfig;
		
		Definition heroDef = armyConfig.GetDefinitionByInternalKey(heroKey);
		List<int> statusValueList = new List<int>() ;
		statusValueList.Add(int.Parse((string)heroDef.AttributeMap[KEY_STATUS_HP])) ;
		statusValueList.Add(int.Parse((string)heroDef.AttributeMap[KEY_STATUS_ATTACK])) ;
		statusValueList.Add(int.Parse((string)heroDef.AttributeMap[KEY_STATUS_RANGE])) ;		
		statusValue.Add(heroKey, statusValueList);
	}
	
	/// <summary>
	/// The inverse of the parse in Start: index 0 gives Hero1.
	/// </summary>
	string ConvertIndexToHeroName(int index)
	{
		return "Hero" + (index + 1);
	}
	
	/// <summary>
	/// Uses the same slot formula as Start. Each tween runs from the image's current position, so a
	/// click during an animation carries on from where the image is. Scale and tint change at once
	/// and are not tweened.
	/// </summary>
	void AnimateHeroSprite()
	{
		for(int a = 0; a < heroImages.Length; a++)
		{
			int i = (a + 3 - selectHeroIndex) % 3 ;
			heroTweenPosition[a].from = heroTweenPosition[a].transform.localPosition ;
            heroTweenPosition[a].to = heroPosition[i];
			heroTweenPosition[a].Reset() ;
            heroTweenPosition[a].enabled = true;
			
			if(a == selectHeroIndex)
			{
				heroImages[a].transform.localScale = new Vector3(1, 1, 1) ;
				heroImages[a].color = new Color(1.0f, 1.0f, 1.0f) ;
			}
			else
			{
				heroImages[a].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f) ;
				heroImages[a].color = new Color(0.2509804f, 0.2509804f, 0.2509804f) ;				
			}
		}
	}
	
	#region click event handler
	public void HandleContinueButtonClick(object sender)
	{
		// Stores the hero on display as the selected one, then asks the scene manager to continue.
		Manager.UserProfileManager.SetSelectedHero(ConvertIndexToHeroName(selectHeroIndex));
		Manager.SceneManager.OnClickContinue();
	}
	
	public void HandleBackButtonClick(object sender)
	{
		Manager.SceneManager.OnClickBack();
	}
	
	public void HandleResetButtonClick(object sender)
	{
		System.Collections.Hashtable at = new System.Collections.Hashtable();
		// The title is marked up in red. The user's answer arrives in PressResetMessage.
		at.Add("Title", "[FF0000]" + Localization.instance.Get("txt_Reset"));
		at.Add("Message", Localization.instance.Get("txt_RestoreProfileMsg"));
		at.Add("OKButtonLabel", Localization.instance.Get("txt_Reset"));
		at.Add("CancelButtonLabel", Localization.instance.Get("txt_Cancel"));
		at.Add("CloseButtonVisible", "False");
        at.Add("PopupIcon", "caution_title");

        Definition def = new Definition(((int)PopupType.Massage).ToString());
		def.AttributeMap = at;
		
		Manager.PopupManager.ShowPopup(new PopupController.PopupHandler(PressResetMessage), def);		
	}
	
	public void PressResetMessage(PopupResponse response)
	{
		switch(response)
		{
		case PopupResponse.Confirm :
			// Only Confirm acts. It restores the displayed hero's default profile and reloads it
			// before redrawing, so the level shown comes from the restored data.
			userProfileMgr.RestoreDefaultProfile(ConvertIndexToHeroName(selectHeroIndex)) ;
            userProfileMgr.GetSelectedProfile().ReloadUserProfile();
            SetupUserProfile(selectHeroIndex);
            break;
		case PopupResponse.Cancel :
			break;
		case PopupResponse.Close :
			break;
		}
	}
	
	public void OnClickArrowLeft(GameObject sender)
	{
        // The index wraps within 0..2, so going left from 0 gives 2. SetupUserProfile runs before
        // AnimateHeroSprite, and both read the new index.
        selectHeroIndex--;
        selectHeroIndex = (selectHeroIndex < 0) ? 2 : selectHeroIndex;
        SetupUserProfile(selectHeroIndex);
        AnimateHeroSprite();
	}
	
	public void OnClickArrowRight(GameObject sender)
	{
        selectHeroIndex++;
        // Going right from 2 wraps to 0.
        selectHeroIndex = (selectHeroIndex > 2) ? 0 : selectHeroIndex;
        SetupUserProfile(selectHeroIndex);
        AnimateHeroSprite();
	}
	#endregion
}

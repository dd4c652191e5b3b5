/*
 * In-game HUD. Start tints and fills the hero and enemy icons, hides or fills the match timer by
 * game mode, lays out icons for active buffs, and may start an opening animation on a message
 * label. The animation is data-driven: messageSequence holds tween step codes, messageLabelStep
 * indexes it, and the text and scale dictionaries are keyed by a prefix plus the two-digit step.
 * StageLabelNextStep sets up the tween for the current step, applies that step's text and scale,
 * advances the index and restarts the position tween, whose finish callback calls it again. This
 * chain runs until the index passes the end of the list. Three entry points start it: Start,
 * StartInGameEffect and the critical-wave handler.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;

public class InGamePanel : MonoBehaviour {

	[SerializeField] private UISprite heroIcon;
	[SerializeField] private GameObject heroLife;
	[SerializeField] private GameObject enemyLife;
	[SerializeField] private UISprite heroLifeBaseIcon;
	[SerializeField] private UISprite enemyLifeBaseIcon;
	[SerializeField] private UISprite enemyHeroIcon;
	[SerializeField] private UISprite iconPrefab;
	[SerializeField] private UISprite buffItemBackStick;
	[SerializeField] private UISprite buffItemBg;
	[SerializeField] private Transform buffParent;
	[SerializeField] private UILabel timeLeftLabel;
	
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private ItemManager itemManager;
	[SerializeField] private GameTimer gameTimer;
	[SerializeField] private LevelManager levelManager;
	[SerializeField] private WaveResolver waveResolver;

	/// <summary>
	/// The prefixes are joined with the step index formatted as two digits, for example "label03"
	/// or "scale00".
	/// </summary>
	private const string KEY_MESSAGE_LABEL = "label";
	private const string KEY_MESSAGE_SCALE = "scale";
	
	/// <summary>
	/// Step codes read by StageLabelNextStep; each one chooses a tween set-up.
	/// </summary>
	private const int TWEEN_WAIT_LEFT_SCREEN = 0;
	private const int TWEEN_TRANSLATE_RIGHT = 1;
	private const int TWEEN_WAIT_AT_CENTER = 2;
	private const int TWEEN_FADE_OUT = 3;
	private const int TWEEN_FADE_OUT_AT_CENTER = 4;
	private const int TWEEN_FADE_IN_AT_CENTER = 5;
	private const int TWEEN_TRANSLATE_RIGHT_OUT_SCREEN = 6;
	
	/// <summary>
	/// Three tints chosen by a digit in the hero key, minus one.
	/// </summary>
	public readonly Color[] HERO_ICON_COLOR = {
		new Color(0xE1 / 255f, 0x1A / 255f, 0x00 / 255f),
		new Color(0xFF / 255f, 0x6E / 255f, 0x00 / 255f),
		new Color(0x00 / 255f, 0xA8 / 255f, 0xBD / 255f)
	};

	Localization loc;
	
	/// <summary>
	/// 0 is the opening or waiting animation, 1 the stage intro and 2 the wave warning;
	/// FadingEffectCallback acts only when the value is 0.
	/// </summary>
	int effectID;
	/// <summary>
	/// Wait off-screen left, slide to the centre, hold, then fade out while scaling up.
	/// </summary>
	int[] defaultAnimationSequence = {
		TWEEN_WAIT_LEFT_SCREEN,
		TWEEN_TRANSLATE_RIGHT,
		TWEEN_WAIT_AT_CENTER,
		TWEEN_FADE_OUT
	};

	/// <summary>
	/// After the hold, the label fades out and back in at the centre. The fade-in's end calls
	/// FadingEffectCallback, and then the label slides off to the right.
	/// </summary>
	int[] fadeAnimationSequence = {
		TWEEN_WAIT_LEFT_SCREEN,
		TWEEN_TRANSLATE_RIGHT,
		TWEEN_WAIT_AT_CENTER,
		TWEEN_FADE_OUT_AT_CENTER,
		TWEEN_FADE_IN_AT_CENTER,
		TWEEN_TRANSLATE_RIGHT_OUT_SCREEN
	};

	List<int> messageSequence;

	Dictionary<string, string> messageTextSequence;
	Dictionary<string, Vector3> messageSequenceScale;

	TweenPosition msgLabelTweenPos;
	TweenColor msgLabelTweenColor;

	UserProfile userProfile;
	
	int currentDungeon;
	int currentStage;
	bool bossStage;
	
	/// <summary>
	/// Index into messageSequence, also used as the key suffix for text and scale.
	/// </summary>
	int messageLabelStep;

	public GameObject EnemyLife
	{
		get { return enemyLife; }
		set { enemyLife = value; }
	}

	public GameObject HeroLife
	{
		get { return heroLife; }
		set { heroLife = value; }
	}
	
	// Use this for initialization
	public void Start () {

		loc = Localization.instance;
		
		userProfile = Manager.UserProfileManager.GetSelectedProfile();

		ArmyUnitConfiguration realArmyUnitConfig = Manager.ArmyUnitConfig;

		string unitKey = userProfile.HeroKey;
		
		if (heroLifeBaseIcon != null) {
			// Parses the character at index 4 of the hero key, so it must be a digit from 1 to 3.
			// For example, '2' selects index 1.
			heroLifeBaseIcon.color = this.HERO_ICON_COLOR [ int.Parse(unitKey.Substring(4, 1)) - 1];
		}

		this.currentDungeon = userProfile.CurrentDungeon;
		this.currentStage = userProfile.CurrentStage;
		
		int totalStageInDungeon = Manager.DungeonConfig.GetTotalStages(this.currentDungeon);
		
		// For example, a dungeon with 5 stages makes stage 5 the boss stage.
		this.bossStage = this.currentStage >= totalStageInDungeon;
		
		Definition def = realArmyUnitConfig.GetDefinitionByInternalKey(unitKey);
		
		if (heroIcon != null) {		
			heroIcon.spriteName = def.GetAttributeValue("shortIcon");
		}

		// PVE hides the enemy life bar and timer and listens for critical waves. PVP and FakePVP
		// show the enemy hero, look up the "Timer" object and show the remaining time.
		switch (userProfile.GameMode) {
			case GamePlayMode.PVE:
				if(enemyLife != null)
				{
					enemyLife.SetActiveRecursively(false);
				}
				if(timeLeftLabel != null)
				{					
					timeLeftLabel.text = string.Empty;
					timeLeftLabel.transform.parent.gameObject.SetActiveRecursively(false);
				}
				
				if (this.waveResolver != null) {
					waveResolver.criticalWaveHandler += TiggerCriticalWaveEffect;
				}
				break;
			case GamePlayMode.PVP:
			case GamePlayMode.FakePVP:
				def = realArmyUnitConfig.GetDefinitionByInternalKey(Manager.UserProfileManager.EnemyProfile.HeroKey);
				enemyHeroIcon.spriteName = def.GetAttributeValue("shortIcon");
				if (enemyLifeBaseIcon != null) {
					enemyLifeBaseIcon.color = this.HERO_ICON_COLOR [ int.Parse(Manager.UserProfileManager.EnemyProfile.HeroKey.Substring(4, 1)) - 1];
				}
				gameTimer = GameObject.Find("Timer").GetComponent<GameTimer>();
				timeLeftLabel.text = FormatTime (gameTimer.TimeLimit - gameTimer.GetTimeBaseOnSecond());
				break;
		}
	
		// Icons are placed left to right, 35 units apart, under buffParent. Items without an
		// "icon" attribute are skipped and leave no gap. The buff backdrop is enabled whenever any
		// key is active.
		if (itemManager != null && itemManager.ActivitedBuffKeys.Count > 0) {
			int x = 0;
			for(int i = 0; i < itemManager.ActivitedBuffKeys.Count; i++) {
				
				string internalItemID = itemManager.ActivitedBuffKeys[i];	
				Definition itemDefinition = Manager.ItemConfig.GetDefinitionByInternalKey(internalItemID);
				if(itemDefinition.AttributeMap["icon"] != null) {
					UISprite icon = ((UISprite)Instantiate(iconPrefab));
					icon.spriteName = itemDefinition.GetAttributeValue("icon");
					
					Transform iconTrns = icon.transform;
					iconTrns.parent = this.buffParent;
					iconTrns.localPosition = new Vector3(x, 0, 0);
					iconTrns.localScale = new Vector3(35, 35, 1);
					x += 35;
				}
			}
			buffItemBackStick.enabled = true;
			buffItemBg.enabled = true;
		} else {
			buffItemBackStick.enabled = false;
			buffItemBg.enabled = false;
		}

		// The opening animation runs only while the level manager reports a pending game start.
		if (this.levelManager.PendingStartGame && 
			this.messageLabel != null) {
			
			this.effectID = 0;
			
			InitTweenEffect();
			
			// Copied into a new list so that later Add calls do not change the template array.
			this.messageSequence = new List<int>(this.fadeAnimationSequence);
			this.messageTextSequence = new Dictionary<string, string>();
			this.messageSequenceScale = new Dictionary<string, Vector3>();

			switch (userProfile.GameMode) {
				case GamePlayMode.PVP:
				case GamePlayMode.FakePVP:
					// Removes the element whose value equals the count. With the six-step fade
					// sequence, this drops code 6, so in PvP the label ends at the centre after
					// fading back in instead of sliding off.
					this.messageSequence.Remove(this.messageSequence.Count);
					this.messageTextSequence.Add(KEY_MESSAGE_LABEL + (0).ToString("00"), loc.Get("txt_Waiting"));
					break;
			}


			// Starts the chain at step 0, with "txt_Waiting" as the PvP text.
			StageLabelNextStep();
		}

		Debug.Log("Finish load InGamePanel ");
	}

	// Update is called once per frame
	public void Update () 
	{
		// In PvP modes the countdown label is refreshed every frame.
		switch (userProfile.GameMode) {
			case GamePlayMode.PVP:
			case GamePlayMode.FakePVP:
				timeLeftLabel.text = FormatTime(gameTimer.TimeLimit - gameTimer.GetTimeBaseOnSecond());
				break;
		}
	}

	/// <summary>
	/// If Start already built a sequence, the default steps are appended after it and the texts are
	/// keyed from the old count. For example, a 5-step PvP sequence puts "txt_Ready" at label05 and
	/// "txt_Fight" at label08, the appended fade-out step. Otherwise the tweens are set up and a
	/// fresh default sequence starts with its texts at label00 and label03.
	/// </summary>
	void StartInGameEffect() {
		if (this.messageLabel != null) {
			
			this.effectID = 1; 

			int step = 0;
			if (this.messageSequence != null) {
				step = this.messageSequence.Count;
				
				for(int i = 0; i < this.defaultAnimationSequence.Length; i++) {
					this.messageSequence.Add(this.defaultAnimationSequence[i]);
				}
			} else {
				InitTweenEffect();
				this.messageSequence = new List<int>(this.defaultAnimationSequence);
			}
			// New dictionaries, so texts from the opening animation are not applied again.
			this.messageTextSequence = new Dictionary<string, string>();
			this.messageSequenceScale = new Dictionary<string, Vector3>();

			switch (userProfile.GameMode) {
				case GamePlayMode.PVE:
					if(this.bossStage) {
						this.messageTextSequence.Add(KEY_MESSAGE_LABEL + (step).ToString("00"), loc.Get("txt_BossStage"));
						this.messageLabel.color = Color.red;
					} else {
						this.messageTextSequence.Add(KEY_MESSAGE_LABEL + (step).ToString("00"), loc.Get("txt_Stage") + " " + this.currentDungeon + "-" + this.currentStage );
					}
					break;
				case GamePlayMode.PVP:
				case GamePlayMode.FakePVP:
					this.messageTextSequence.Add(KEY_MESSAGE_LABEL + (step).ToString("00"), loc.Get("txt_Ready"));
					break;
			}

			this.messageTextSequence.Add(KEY_MESSAGE_LABEL + (step + 3).ToString("00"), loc.Get("txt_Fight"));

			StageLabelNextStep();
		}
		Debug.Log("Finish load InGamePanel.StartInGameEffect ");
	}

	/// <summary>
	/// Resets the step index, makes the label visible, adds any missing tween components and holds
	/// the scale tween at 100. It points the position tween's finish callback at
	/// StageLabelNextStep, which is what chains the steps.
	/// </summary>
	void InitTweenEffect() {
		this.messageLabelStep = 0;
		
		this.messageLabel.gameObject.active = true;
		this.msgLabelTweenPos = this.messageLabel.gameObject.GetComponent<TweenPosition>();
		if (this.msgLabelTweenPos == null) {
			this.msgLabelTweenPos = this.messageLabel.gameObject.AddComponent<TweenPosition>();
		} 
		
		TweenScale tweenScale = this.messageLabel.gameObject.GetComponent<TweenScale>();
		if (tweenScale == null) {
			tweenScale = this.messageLabel.gameObject.AddComponent<TweenScale>();
		}
		tweenScale.enabled = false;
		tweenScale.from = Vector3.one * 100;
		tweenScale.to = Vector3.one * 100;

		this.msgLabelTweenColor = this.messageLabel.gameObject.GetComponent<TweenColor>();
		if (this.msgLabelTweenColor == null) {
			this.msgLabelTweenColor = this.messageLabel.gameObject.AddComponent<TweenColor>();
		}
		this.msgLabelTweenPos.style = UITweener.Style.Once;
		this.msgLabelTweenPos.method = UITweener.Method.EaseIn;
		this.msgLabelTweenPos.eventReceiver = this.gameObject;
		this.msgLabelTweenPos.callWhenFinished = "StageLabelNextStep";
		
		this.messageLabel.color = Color.white;
		this.messageLabel.transform.localScale = Vector3.one * 100;
	}

	/// <summary>
	/// Restarts the default sequence from step 0 with the warning text and a scale of 50 for step
	/// 0.
	/// </summary>
	private void TiggerCriticalWaveEffect() {
		Debug.Log("TiggerCriticalWaveEffect call");

		InitTweenEffect();
		
		this.effectID = 2;
		
		this.messageSequence = new List<int>(this.defaultAnimationSequence);
		this.messageTextSequence = new Dictionary<string, string>();
		this.messageSequenceScale = new Dictionary<string, Vector3>();
		
		this.messageTextSequence.Add(KEY_MESSAGE_LABEL + this.messageLabelStep.ToString("00"), loc.Get("txt_WaveWarning"));
		this.messageSequenceScale.Add(KEY_MESSAGE_SCALE + this.messageLabelStep.ToString("00"), new Vector3(50f, 50f, 0));

		StageLabelNextStep();	
	}

	/// <summary>
	/// Truncates to whole seconds. For example, 125.7 becomes "2:05".
	/// </summary>
	private string FormatTime(float second) {
		int min = (int)second / 60;
		int sec = (int)second % 60;
		return min.ToString("0") + ":" + sec.ToString("00");
	}

	/// <summary>
	/// Set as the finish callback of the fade-in step. While a game start is still pending, it
	/// rewinds to step 3 (fade out again), so the label keeps pulsing. Otherwise it appends the
	/// slide-off code and continues.
	/// </summary>
	void FadingEffectCallback() {
		if (this.effectID == 0) {
			if(this.levelManager.PendingStartGame) {
				this.messageLabelStep = 3;
			} else {
				this.messageSequence.Add(this.fadeAnimationSequence[this.fadeAnimationSequence.Length - 1]);
			}
			StageLabelNextStep();
		}
	}
	
	void StageLabelNextStep() {
		// An index past the end gives -1. The default case then returns without restarting the
		// tween, which ends the chain.
		int labelStep = this.messageLabelStep > this.messageSequence.Count - 1 ? -1 : this.messageSequence[this.messageLabelStep];
		switch (labelStep) {
			case TWEEN_WAIT_LEFT_SCREEN:
				this.msgLabelTweenPos.from = new Vector3(-1700f, +400f, 0);
				this.msgLabelTweenPos.to = new Vector3(-1700f, +400f, 0);
				this.msgLabelTweenPos.duration = 0.5f;
				break;
			case TWEEN_TRANSLATE_RIGHT:
				this.msgLabelTweenPos.from = new Vector3(-1700f, +400f, 0);
				this.msgLabelTweenPos.to = new Vector3(0, +400f, 0);
				this.msgLabelTweenPos.duration = 0.5f;
				break;
			case TWEEN_WAIT_AT_CENTER:
				this.msgLabelTweenPos.from = new Vector3(0f, +400f, 0);
				this.msgLabelTweenPos.to = new Vector3(0, +400f, 0);
				this.msgLabelTweenPos.duration = 1f;
				break;
			// Over 0.5 s the alpha goes to 0 while the scale grows from 100 to 300. The colour
			// tween's finish also calls StageLabelNextStep.
			case TWEEN_FADE_OUT:
				this.msgLabelTweenColor.enabled = false;
				this.msgLabelTweenColor.style = UITweener.Style.Once;
				this.msgLabelTweenColor.method = UITweener.Method.EaseIn;
				this.msgLabelTweenColor.eventReceiver = this.gameObject;
				this.msgLabelTweenColor.callWhenFinished = "StageLabelNextStep";
				// A boss stage fades from red, matching the colour set in StartInGameEffect.
				if(this.bossStage) {
					this.msgLabelTweenColor.from = Color.red;
					this.msgLabelTweenColor.to = new Color(1f, 0f, 0f, 0f);
				} else {
					this.msgLabelTweenColor.from = Color.white;
					this.msgLabelTweenColor.to = new Color(1f, 1f, 1f, 0f);
				}
				this.msgLabelTweenColor.duration = 0.5f;
				
				TweenScale tweenScale = this.messageLabel.gameObject.GetComponent<TweenScale>();
				tweenScale.enabled = false;
				tweenScale.style = UITweener.Style.Once;
				tweenScale.method = UITweener.Method.Linear;
				tweenScale.from = Vector3.one * 100;
				tweenScale.to = Vector3.one * 300;
				tweenScale.duration = 0.5f;

				this.msgLabelTweenColor.Reset();
				tweenScale.Reset();

				this.msgLabelTweenColor.enabled = true;
				tweenScale.enabled = true;

				break;
			case TWEEN_FADE_OUT_AT_CENTER:
				this.msgLabelTweenColor.enabled = true;
				this.msgLabelTweenColor.style = UITweener.Style.Once;
				this.msgLabelTweenColor.method = UITweener.Method.EaseIn;
				this.msgLabelTweenColor.eventReceiver = this.gameObject;
				this.msgLabelTweenColor.callWhenFinished = "StageLabelNextStep";
				this.msgLabelTweenColor.from = new Color(1f, 1f, 1f, 1f);
				this.msgLabelTweenColor.to = new Color(1f, 1f, 1f, 0f);	
				this.msgLabelTweenColor.duration = 1f;
				this.msgLabelTweenColor.Reset();
				break;
			case TWEEN_FADE_IN_AT_CENTER:
				this.msgLabelTweenColor.enabled = true;
				this.msgLabelTweenColor.style = UITweener.Style.Once;
				this.msgLabelTweenColor.method = UITweener.Method.EaseIn;
				this.msgLabelTweenColor.eventReceiver = this.gameObject;
				// This step hands control to FadingEffectCallback instead of the next step
				// directly.
				this.msgLabelTweenColor.callWhenFinished = "FadingEffectCallback";
				this.msgLabelTweenColor.from = new Color(1f, 1f, 1f, 0f);
				this.msgLabelTweenColor.to = new Color(1f, 1f, 1f, 1f);	
				this.msgLabelTweenColor.duration = 1f;
				this.msgLabelTweenColor.Reset();
				break;
			case TWEEN_TRANSLATE_RIGHT_OUT_SCREEN:
				this.msgLabelTweenPos.from = new Vector3(0, +400f, 0);
				this.msgLabelTweenPos.to = new Vector3(+1700, +400f, 0);
				this.msgLabelTweenPos.duration = 0.5f;
				break;
			default:
				return;
		}

		// Text and scale registered for this step are applied before the index advances.
		string key = KEY_MESSAGE_LABEL + this.messageLabelStep.ToString("00");
		if (this.messageTextSequence.ContainsKey (key)) {
			this.messageLabel.text = this.messageTextSequence[key];
		}
		key = KEY_MESSAGE_SCALE + this.messageLabelStep.ToString("00");
		if (this.messageSequenceScale.ContainsKey (key)) {	
			this.messageLabel.transform.localScale = this.messageSequenceScale[key];
		}
			
		// Advances the index and replays the position tween; its finish callback continues the
		// chain.
		this.messageLabelStep++;
		this.msgLabelTweenPos.Reset();
		this.msgLabelTweenPos.enabled = true;
	}
}

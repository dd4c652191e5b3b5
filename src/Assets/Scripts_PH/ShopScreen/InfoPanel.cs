/*
 * Shows a sliding info panel for a shop item and, in PVE mode, previews the enemies of the
 * player's current level. Start resolves the level from the selected profile's dungeon and stage,
 * then spawns one frozen, shrunken enemy prefab under each configured label slot. setupInfo fills
 * the name, description and icon from a Definition. showInfo tweens the panel between two
 * serialized positions, and the close button routes to showInfo(false).
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoPanel : MonoBehaviour {

	[SerializeField]
	private UILabel objectName;

	[SerializeField]
	private UILabel objectDesc;

	[SerializeField]
	private UISprite image;

	[SerializeField]
	private UIButtonEventDispatcher closeButtonDispatcher;

	[SerializeField]
	private GameObject[] enemyLabels;

	[SerializeField]
	private TweenPosition panelTween;

	[SerializeField]
	private Vector3 showInfoPos;

	[SerializeField]
	private Vector3 hideInfoPos;

	private List<exSpriteAnimation> enemySpriteList;
	private UserProfile currentProfile;
	private LevelDefinition levelDef;
	/// <summary>
	/// Holds the state last requested from showInfo, not whether the tween has finished, so a
	/// second call with the same value is ignored.
	/// </summary>
	private bool isShowingInfo = false;

	// Use this for initialization
	void Start() {

		enemySpriteList = new List<exSpriteAnimation>();
		isShowingInfo = false;

		currentProfile = Manager.UserProfileManager.GetSelectedProfile();
		// levelDef is read by setupDisplayEnemy, so it has to be resolved before that call below.
		levelDef = Manager.LevelConfig.GetLevel(Manager.DungeonConfig.GetStageLevel(currentProfile.CurrentDungeon, currentProfile.CurrentStage));

		Localization lo = Localization.instance;
		if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE) {
			setupDisplayEnemy();
		}
		
		if(closeButtonDispatcher != null) {
			closeButtonDispatcher.ClickHandler += new UIButtonEventDispatcher.EventHandler(HandleCloseButtonClick);
		}
	}

	//Enemy display list
	public void setupDisplayEnemy() {
		for (int i = 0; i < enemyLabels.Length; i++) {
			// Slot i reads the key "position"+(i+1), so enemyLabels[0] uses "position1"; a slot
			// whose key is absent stays empty.
			if (levelDef.DisplayEnemy.ContainsKey("position"+(i+1))) {
				string unitStr = levelDef.DisplayEnemy["position"+(i+1)];
				Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(unitStr);
				GameObject enemy = EnemySpawn(unitStr, unitDef, enemyLabels[i].transform.position);
				// The enemy is positioned in world space first and then parented, so it keeps that
				// spot and afterwards moves with its label.
				enemy.transform.parent =enemyLabels[i].transform;
			}
		}
	}
	
	public void setupInfo(Definition def){
		Localization lo = Localization.instance;
		// Each field is updated only when its attribute exists, so a missing attribute leaves the
		// previous item's text or sprite in place.
		if(def.GetAttributeValue("name") != null) {
			objectName.text = lo.Get(def.GetAttributeValue("name"));
		}

		if(def.GetAttributeValue("Description") != null) {

			objectDesc.text = lo.Get(def.GetAttributeValue("Description"));

		}

		if(def.GetAttributeValue("icon") != null) {

			image.spriteName = def.GetAttributeValue("icon");

		}
	}

	public void showInfo(bool bShow) {

		// Returning early keeps a running tween from being restarted toward the same target.
		if(isShowingInfo == bShow) {
			return;
		}

		panelTween.enabled = false;

		isShowingInfo = bShow;

		if(isShowingInfo) {

			panelTween.to = showInfoPos;
		
		} else {

			panelTween.to = hideInfoPos;
		
		}

		// Starting from the current local position lets a reversal in the middle of a tween
		// continue from where the panel actually is.
		panelTween.from = transform.localPosition;
		panelTween.Reset();
		panelTween.enabled = true;
	}


	public void HandleCloseButtonClick(GameObject sender) {
		showInfo(false);
	}
	
	private string GetEnemyResourcePath(Definition unitDef) {
		return "Prefabs/Creatures/Enemies/Units/"+unitDef.Key;
	}

	public GameObject EnemySpawn(string spawnName, Definition unitDef, Vector3 position) {

		// Remove exSpriteAnimation
		if (enemySpriteList.Count > 0) {
			enemySpriteList.Clear();
		}

		string resourcePath = GetEnemyResourcePath(unitDef);

		GameObject enemy = null;
		try {
			// If no prefab exists at the path, Resources.Load yields null and Instantiate throws
			// ArgumentException; that is logged below and the method returns null.
			enemy = (GameObject)Instantiate(Resources.Load(resourcePath, typeof(GameObject)));
			enemy.name = spawnName;
			
			// Freezing the Character and disabling its PlayMakerFSM keeps the preview from acting
			// like a live unit.
			enemy.GetComponentInChildren<Character>().TriggerFreezeUnit(true);
			enemy.GetComponentInChildren<PlayMakerFSM>().enabled = false;
			
			enemy.transform.position = position;
	
			// A z scale of 0.001 flattens the model for display in the UI.
			enemy.transform.localScale =new Vector3(0.4f,0.4f,0.001f);
			Destroy(enemy.transform.Find("HUD").gameObject);
		}
		catch (System.ArgumentException ex) {
			Debug.Log("** EXCEPTION " + ex.Message + "\n" + unitDef.AttributeMap["unitType"] + "\nResource load: " + resourcePath);
		}
		return enemy;
	}
}

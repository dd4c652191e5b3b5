/*
 * State action behind the level selection screen. OnEnter reads the total level count from the
 * level configuration's definition parser, caches the user profile manager, and resets the page,
 * confirmation and visibility state. OnGUI2 draws an immediate-mode GUI with a show/hide toggle,
 * the current dungeon and selected hero, and a grid of level buttons grouped ten per dungeon.
 * Pressing a level button saves the selected profile through LoadNextDungeon.
 */
using UnityEngine;

using P31RestKit;

namespace HutongGames.PlayMaker.Actions {
	/// <summary>
	/// Select level from UI
	/// </summary>
	[ActionCategory("Game Logic - Level Selection")]
	[Tooltip("Select level from UI")]
	public class SelectLevel : FsmStateAction {
		[RequiredField]
		[CheckForComponentAttribute(typeof(LevelConfiguration))]
		[Tooltip("Level Configuration")]
		public FsmOwnerDefault levelConfigObject;

		[RequiredField]
		[CheckForComponentAttribute(typeof(UserProfileManager))]
		[Tooltip("UserProfileManager")]
		public FsmOwnerDefault userProfileMgrObject;

		public FsmEvent sendEvent;

		public bool showLevels;

		UserProfileManager userProfileMgr;

		int currentDungeon;

		int totalLevel;


		/// <summary>
		/// Level number from the last button press; -1 means nothing is waiting for confirmation.
		/// </summary>
		int lastTouchLevel;

		public override void Reset() {
			sendEvent = null;
			currentDungeon = 0;
			totalLevel = 0;
			showLevels = false;
		}

		// Code that runs on entering the state.
		public override void OnEnter() {
			LevelConfiguration lvConfig = Manager.LevelConfig;
			totalLevel = lvConfig.DefParser.GetTotalChildren();
			
			userProfileMgr = Manager.UserProfileManager;
			
			currentDungeon = 0;
			lastTouchLevel = -1;
			showLevels = false;
		}
		
		void OnGUI2() {
			
			string btnText;
			if(!showLevels) {
				btnText = "Shows Levels";
			} else {
				btnText = "Hide Levels";
			}
			if (GUI.Button( new Rect(Screen.width/2 + 10, 10, 150, 30), btnText)) {
				showLevels = !showLevels;
			}
			
			// While hidden, only the toggle button is drawn.
			if(!showLevels) {
				return;
			}
			
			Vector2 start = new Vector2(Screen.width/2 - 225, 50);
			
			// The dungeon index is zero-based internally but shown starting from 1.
			GUI.Label(new Rect(110, 10, 200, 20), "Dungeon :" + (currentDungeon+1));
			if (userProfileMgr != null && userProfileMgr.GetSelectedHero() != null) {
				GUI.Label(new Rect(Screen.width - 150, 10, 200, 20), "Selected Hero:" + userProfileMgr.GetSelectedHero());
			}

		
			if(lastTouchLevel != -1) {
				GUI.Label(new Rect(10f, 30f, 200f, 20f), "Confirm to level " + lastTouchLevel + "?\ntap again to confirm");
			}
			
			// Counts every level from the current dungeon's first level to the end of the
			// configuration, not only ten. For example, totalLevel 25 at dungeon 0 gives 25
			// buttons.
			int levelCountInCurrentDungeon = totalLevel - (currentDungeon * 10);
			for(int i = 0; i < levelCountInCurrentDungeon; i++) {
				int level = (currentDungeon * 10) + i + 1;
				// Ten buttons per row at a 45-pixel pitch. For example, i = 12 draws "Lv 13" in
				// column 2 of row 1, at start + (90, 45).
				if(GUI.Button( new Rect(start.x + 45 * (i % 10), start.y + 45 * (i / 10), 40, 40), "Lv " + level)) {
										
					this.LoadNextDungeon(level);
					
					// The first press on a level records it, which makes the confirmation label
					// appear; a second press on the same level saves once more.
					if(lastTouchLevel != level) {
						lastTouchLevel = level;
					} else if (lastTouchLevel == level) {
						this.LoadNextDungeon(level);
					}
				}
			}
		}

		/// <summary>
		/// The level number argument is not read; the method only saves the selected profile.
		/// </summary>
		private void LoadNextDungeon(int nextDungeon) {	
			userProfileMgr.GetSelectedProfile().SaveUserProfile();
		}
	}

}

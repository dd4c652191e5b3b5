/*
 * On entering the state, finds the configured owner object and caches its UserProfileManager
 * component; Reset sets the dungeon index back to zero.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {

	/// <summary>
	/// Select level from UI
	/// </summary>
	[ActionCategory("Game Logic - Level Selection")]
	[Tooltip("Select level from UI")]
	public class LoadGameLevel : FsmStateAction {
		[CheckForComponentAttribute(typeof(UserProfileManager))]
		[RequiredField]
		[Tooltip("UserProfileManager")]
		public FsmOwnerDefault userProfileMgrObject;

		UserProfileManager userProfileMgr;

		int currentDungeon;

		public override void Reset() {
			currentDungeon = 0;
		}

		// Code that runs on entering the state.
		public override void OnEnter() {
			GameObject go = Fsm.GetOwnerDefaultTarget(userProfileMgrObject);
			
			userProfileMgr = go.GetComponent<UserProfileManager>();
		}
	}
}

/*
 * Marks the tutorial as complete and picks the scene that follows it. When a PlayMaker state
 * enters, it reports "FinishedTutorial" through Manager.M2Wrapper and tells the tutorial manager
 * on the owner object to end the tutorial. It then uses the selected profile's isPassedTutorial
 * flag and the last scene to choose between Option and MapSelection.
 */
using UnityEngine;
using System.Collections;

using StringTable = System.Collections.Hashtable;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Tutorial")]
    public class EndTutorial : FsmStateAction
    {
		public FsmOwnerDefault ownerDefault; //Game Core Object.

		public override void Reset()
		{
		}

		public override void OnEnter(){
			Manager.M2Wrapper.CompleteAction("FinishedTutorial");
			GameObject go = Fsm.GetOwnerDefaultTarget(ownerDefault);
			// The owner must carry a TutorialObjectCollector; its tutorialManager is the same one
			// the other tutorial actions use.
			TutorialObjectCollector collector = go.GetComponent<TutorialObjectCollector>();
			collector.tutorialManager.EndTutorial();

            // Only the first completion sets the flag and saves the profile. A player who has
            // already passed goes straight back to Option.
            if (Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial) {
                Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
            }
            else {
                Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial = true;
                Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();

                Debug.Log("LastScene :" + System.Enum.GetName(typeof(Scene),Manager.SceneManager.LastScene));
                // LastScene separates a replay opened from Option from the run that follows a new
                // profile.
                if (Manager.SceneManager.LastScene == Scene.Option)
                {
                    Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
                }
                else
                {	// Enter game tutorial first time.
                    Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.MapSelection);
                }
            }
		}

		public override void OnExit(){
		}

		public override void OnFixedUpdate(){
		}
    }
}

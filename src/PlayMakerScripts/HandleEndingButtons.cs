/*
 * Binds a set of UI buttons for the ending state. While the state is active, a click on the first
 * button or the Escape key calls SceneManager.OnClickContinue. If a popup is open, Escape closes
 * that popup instead.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Control a character.")]
    [ActionCategory(ActionCategory.StateMachine)]
    public class HandleEndingButtons : FsmStateAction
    {
        /// <summary>
        /// Element 0 is the only button whose click has an effect.
        /// </summary>
        public UIButtonEventDispatcher[] buttonEventDispatchers;



        public override void Reset()
        {
            buttonEventDispatchers = null;
        }

        public override void OnEnter()
        {
            foreach (UIButtonEventDispatcher dispatcher in buttonEventDispatchers)
            {
                // OnExit removes the same handler, so clicks only count while this state is
                // active.
                dispatcher.ClickHandler += HandleButtonClick;
            }
        }

        public override void OnExit()
        {
            foreach (UIButtonEventDispatcher dispatcher in buttonEventDispatchers)
            {
                dispatcher.ClickHandler -= HandleButtonClick;
            }
        }

        void HandleButtonClick(GameObject sender)
        {
            // Clicks are told apart by sender, so the other dispatchers' clicks are ignored.
            if (sender == buttonEventDispatchers[0].gameObject)
            {
                Manager.SceneManager.OnClickContinue();
            }
        }

        public override void OnUpdate()
        {
            
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PopupManager popup = Manager.PopupManager;

                // Escape dismisses an open popup first, so a single press never both closes a
                // popup and continues.
                if (popup.IsShowing)
                {
                    popup.HideLastPopup();
                }
                else
                {
                    Manager.SceneManager.OnClickContinue();
                }
            }

        }
    }
}

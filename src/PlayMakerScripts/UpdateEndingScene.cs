/*
 * Shows the selected hero's renderer and fills the message label with the localized ending text
 * naming that hero, then clears the profile's game-ended flag.
 */
using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Control a character.")]
    [ActionCategory(ActionCategory.StateMachine)]
    public class UpdateEndingScene : FsmStateAction
    {
        public Renderer[] heroRenderers;
        public UILabel messageLabel;


        public override void Reset()
        {
            heroRenderers = null;
            messageLabel = null;
        }

        public override void OnEnter()
        {
            int heroIndex;
            // Parses the fifth character of the hero key as a number and makes it zero-based, e.g.
            // '3' enables heroRenderers[2]. If the character is not a digit, no renderer is
            // enabled.
            if (int.TryParse(Manager.UserProfileManager.GetSelectedProfile().HeroKey.Substring(4,1), out heroIndex))
            {
                heroIndex--;

                if (heroRenderers.Length > heroIndex)
                {
                    heroRenderers[heroIndex].enabled = true;
                }
            }

            if (messageLabel != null)
            {
                Localization localization = Localization.instance;

                string heroKey = Manager.UserProfileManager.GetSelectedHero();
                Definition heroDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(heroKey);
                string heroName = heroDef.GetAttributeValue("name");

                // The localized "txt_EndMessage" is a format string, and the localized hero name
                // fills its first placeholder.
                messageLabel.text = string.Format(localization.Get("txt_EndMessage"), localization.Get(heroName));

            }

			// Cleared on entry, so the ended state is handled once per game end.
			Manager.UserProfileManager.GetSelectedProfile().IsGameEnded = false;
        }
    }
}

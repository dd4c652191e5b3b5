/*
 * Builds an ending scene with two hero renderers, a message label and a continue button. It runs
 * the ending state's show and button actions on a started game. With Hero2 selected only the
 * second renderer is on, the end message is set, and the profile's ended flag is cleared. A popup
 * that is open takes the first Escape and the scene stays. The next Escape, or a click on
 * continue, loads the map.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The ending: the chosen hero and the end message shown, then the continue button or Escape to the map.
public class EndingTest : GameTest
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheEndingShowsTheHeroAndContinuesToTheMap(bool escape)
	{
		StartGame();
		Manager.UserProfileManager.SetSelectedHero("Hero2");
		Manager.UserProfileManager.GetSelectedProfile().IsGameEnded = true;
		GameObject scene = Engine.Build("Ending\n\t+PlayMakerFSM\n\tH1\n\t\t+Renderer rendererEnabled=false\n\tH2\n\t\t+Renderer rendererEnabled=false\n" +
			"\tMessage\n\t\t+UILabel\n\tContinue\n\t\t+BoxCollider\n\t\t+UIButtonEventDispatcher");
		UpdateEndingScene show = new UpdateEndingScene();
		show.heroRenderers = new[] { scene.transform.Find("H1").GetComponent<Renderer>(), scene.transform.Find("H2").GetComponent<Renderer>() };
		show.messageLabel = scene.transform.Find("Message").GetComponent<UILabel>();
		HandleEndingButtons buttons = new HandleEndingButtons();
		buttons.buttonEventDispatchers = new[] { scene.transform.Find("Continue").GetComponent<UIButtonEventDispatcher>() };
		scene.GetComponent<PlayMakerFSM>().AddState("End", show, buttons);
		Engine.Step();

		Assert.False(show.heroRenderers[0].enabled);
		Assert.True(show.heroRenderers[1].enabled);
		Assert.Equal("Odie has saved the day. Thank you for playing!", show.messageLabel.text);
		Assert.False(Manager.UserProfileManager.GetSelectedProfile().IsGameEnded);

		// The popup is shown first so this Escape only closes it; the empty level name shows
		// nothing has loaded yet.
		Manager.PopupManager.ShowPopup(null, new Definition("1"));
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal("", Application.loadedLevelName);
		if (escape)
		{
			Engine.PressKey(KeyCode.Escape);
			Engine.Step();
		}
		else
		{
			Click(scene.transform.Find("Continue").gameObject);
		}
		Assert.Equal("MapSelection", Application.loadedLevelName);
	}
}

/*
 * Builds an opening scene with a disabled tutorial manager and an animation with EnableSkip and
 * AnimationEnd events, and checks where it leads. Escape pressed straight away loads nothing.
 * After EnableSkip, Escape enables the tutorial, marks the opening watched and loads PlayGame a
 * step later. Played to its end, the opening loads the profile screen if the tutorial is passed,
 * otherwise PlayGame.
 */
using UnityEngine;
using Xunit;

// The opening: its music, its end leading to the profile screen or to the tutorial, Escape skipping once allowed.
public class OpeningTest : GameTest
{
	static GameObject PlayOpening(bool passedTutorial)
	{
		StartGame();
		Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial = passedTutorial;
		GameObject opening = Engine.Build("Opening\n\t+TutorialManager enabled=false\n\t+Animation clip=Opening:1:0.2=EnableSkip:0.9=AnimationEnd\n" +
			"\t+OpeningEventListener tutorialManager=@");
		// The opening's music starts as soon as the scene is built.
		Assert.Equal("Opening", Get<AudioSource>(Manager.Audio, "music").clip.name);
		return opening;
	}

	[Fact]
	public void EscapeSkipsToTheTutorialOnlyOnceTheOpeningAllowsIt()
	{
		TutorialManager tutorial = PlayOpening(false).GetComponent<TutorialManager>();
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(30);
		Assert.Equal("", Application.loadedLevelName);

		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(tutorial.enabled);
		Assert.True(Manager.UserProfileManager.GetSelectedProfile().isWatchedOpening);
		Engine.Step();
		Assert.Equal("PlayGame", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(true, "UserProfile")]
	[InlineData(false, "PlayGame")]
	public void TheOpeningsEndLeadsToTheProfileOrTheTutorial(bool passedTutorial, string level)
	{
		PlayOpening(passedTutorial);
		Engine.Run(50);
		Assert.Equal(level, Application.loadedLevelName);
	}
}

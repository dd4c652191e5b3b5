/*
 * Clicks a built tutorial button and answers its question popup: X closes it with no level loaded,
 * and OK loads the Tutorial scene.
 */
using UnityEngine;
using Xunit;

// The tutorial button asks first, then loads the tutorial scene.
public class TutorialButtonTest : GameTest
{
	[Theory]
	[InlineData("Win/X", "")]
	[InlineData("Win/OK", "Tutorial")]
	public void TheTutorialButtonAsksThenLoadsTheTutorial(string answer, string level)
	{
		StartGame();
		Click(Engine.Build("Tutorial\n\t+BoxCollider\n\t+TutorialButton"));
		Engine.Run(12);
		MessagePopup ask = Object.FindObjectOfType<MessagePopup>();
		Assert.Equal("Play the tutorial?", ask.transform.Find("Win/Message").GetComponent<UILabel>().text);

		Click(ask.transform.Find(answer).gameObject);
		Engine.Run(2);
		Assert.Equal(level, Application.loadedLevelName);
	}
}

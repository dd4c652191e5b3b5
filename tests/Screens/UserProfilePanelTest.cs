/*
 * Drives the profile screen through GameTest's helpers. OpenProfile loads the UserProfile scene,
 * builds the panel from the ProfileScene text, and runs frames so the panel can set itself up. The
 * tests then click its buttons and read labels, sprite names and transforms. Shown reads each stat
 * bar's value as a count of enabled sprites. The first test depends on the state StartGame leaves,
 * in which the gift popup still comes up; the second marks the gift as received before it opens
 * the screen.
 */
using UnityEngine;
using Xunit;

// The profile screen: the welcome gift once, the hero carousel with each hero's stats and description, continue and
// back; the profile reset asked first.
public class UserProfilePanelTest : GameTest
{
	/// <summary>
	/// Each hero image carries a 0.2 s TweenPosition, so the carousel's moves take time; that is
	/// why clicks are followed by Engine.Run before positions are read.
	/// </summary>
	const string Hero = "\t\t+tk2dSprite\n\t\t+TweenPosition duration=0.2\n";
	/// <summary>
	/// A stat row has three children named 0 to 2, each with a UISprite, so a row reads from 0 to
	/// 3.
	/// </summary>
	const string Status = "\t\t0\n\t\t\t+UISprite\n\t\t1\n\t\t\t+UISprite\n\t\t2\n\t\t\t+UISprite\n";
	/// <summary>
	/// The @-references wire the panel's fields to the named children; H2 sits to the right of H1
	/// and H3 to its left.
	/// </summary>
	const string ProfileScene = "Profile\n\t+UserProfilePanel backButton=@Back continueButton=@Continue leftButton=@Left rightButton=@Right " +
		"resetButton=@Reset heroImages=@H1;@H2;@H3 heroDesc=@Desc heroInfo=@Info heroNameSp=@Name statusSpriteObject=@Hp;@Atk;@Range\n" +
		"\tBack\n" + Tappable + "\tContinue\n" + Tappable + "\tLeft\n" + Tappable + "\tRight\n" + Tappable + "\tReset\n" + Tappable +
		"\tH1\n" + Hero + "\tH2 pos=300,0\n" + Hero + "\tH3 pos=-300,0\n" + Hero +
		"\tDesc\n\t\t+UILabel\n\tInfo\n\t\t+UILabel\n\tName\n\t\t+UISprite\n\tHp\n" + Status + "\tAtk\n" + Status + "\tRange\n" + Status;

	static GameObject OpenProfile()
	{
		// The scene is loaded first, and the panel is built and given twelve frames before the
		// caller inspects it.
		Manager.SceneManager.LoadScene(Scene.UserProfile);
		GameObject screen = Engine.Build(ProfileScene);
		Engine.Run(12);
		return screen;
	}

	static int Shown(GameObject screen, string status)
	{
		int n = 0;
		// Counts enabled sprites, not active objects: sprites 0 and 1 enabled with 2 disabled
		// gives 2.
		foreach (UISprite s in Part(screen, status).GetComponentsInChildren<UISprite>()) n += s.enabled ? 1 : 0;
		return n;
	}

	[Fact]
	public void TheWelcomeGiftComesOnceAndTheCarouselChoosesTheHeroToContinueWith()
	{
		StartGame();
		GameObject screen = OpenProfile();
		// The gems are granted while the popup is still up, and its label shows the same amount as
		// "X 20".
		Assert.Equal(20, Manager.UserProfileManager.GetSelectedProfile().Gems);
		MessagePopup gift = Object.FindObjectOfType<MessagePopup>();
		Assert.Equal("X 20", Part(gift.gameObject, "Win/ImageText").GetComponent<UILabel>().text);
		Click(Part(gift.gameObject, "Win/OK"));
		Engine.Run(12);
		Assert.Equal("Garfield throws hot lasagna at his foes from a safe distance.", Part(screen, "Desc").GetComponent<UILabel>().text);
		Assert.Equal(new[] { 2, 2, 3 }, new[] { Shown(screen, "Hp"), Shown(screen, "Atk"), Shown(screen, "Range") });

		// One Right moves from Hero1 to Hero2. H2 slides to the centre at full scale, H1 shrinks
		// to 0.8, and the stats change from 2,2,3 to 3,3,1.
		Click(Part(screen, "Right"));
		Engine.Run(12);
		Assert.Equal("Hero2", Manager.UserProfileManager.GetSelectedHero());
		Assert.Equal("charName_Hero2", Part(screen, "Name").GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { 3, 3, 1 }, new[] { Shown(screen, "Hp"), Shown(screen, "Atk"), Shown(screen, "Range") });
		Assert.Equal(new Vector3(0, 0, 0), Part(screen, "H2").transform.localPosition);
		Assert.Equal(Vector3.one, Part(screen, "H2").transform.localScale);
		Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), Part(screen, "H1").transform.localScale);

		// From Hero2, two Lefts land on Hero3, so Left wraps past Hero1. Both clicks count even
		// though no frames run between them.
		Click(Part(screen, "Left"));
		Click(Part(screen, "Left"));
		Click(Part(screen, "Continue"));
		Assert.Equal("Hero3", Manager.UserProfileManager.GetSelectedHero());
		Assert.Equal("MapSelection", Application.loadedLevelName);

		// Reopening shows no popup and the gems stay at 20, so the gift is given only once.
		Manager.UserProfileManager.SetSelectedHero("Hero1");
		OpenProfile();
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal(20, Manager.UserProfileManager.GetSelectedProfile().Gems);
	}

	[Fact]
	public void ResetAsksFirstAndRestoresTheHerosNewProfile()
	{
		StartGame();
		Manager.UserProfileManager.ReceivedWelcomeGift = true;
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// A saved level of 3 makes the Info label read "Lv. 3".
		profile.HeroLevel = 3;
		profile.Coins = 5;
		profile.SaveUserProfile();
		GameObject screen = OpenProfile();
		Assert.Equal("Lv. 3", Part(screen, "Info").GetComponent<UILabel>().text);

		Click(Part(screen, "Reset"));
		Engine.Run(12);
		// No closes the confirmation and leaves the profile untouched.
		Click(Part(Object.FindObjectOfType<MessagePopup>().gameObject, "Win/No"));
		Engine.Run(12);
		Assert.Equal(3, profile.HeroLevel);

		Click(Part(screen, "Reset"));
		Engine.Run(12);
		// OK resets at once, with no frames run: the level goes back to 1, the coins to 500, and
		// the label is refreshed.
		Click(Part(Object.FindObjectOfType<MessagePopup>().gameObject, "Win/OK"));
		Assert.Equal(1, profile.HeroLevel);
		Assert.Equal(500, profile.Coins);
		Assert.Equal("Lv. 1", Part(screen, "Info").GetComponent<UILabel>().text);

		Engine.Run(12);
		Click(Part(screen, "Back"));
		Assert.Equal("Title", Application.loadedLevelName);
	}
}

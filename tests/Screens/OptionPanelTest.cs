/*
 * Opens the options scene after the map, with the current store set by reflection, and checks its
 * controls. These are the version label, the sound button sliding aside to show the sound panel,
 * the sliders writing the volumes, customer support, achievements for one store, the tutorial
 * button and Back. The language popup switches the language as soon as a choice is clicked. OK
 * keeps it and loads Loading, while cancel restores English and stays on Option.
 */
using UnityEngine;
using Xunit;

// The options: version, sound sliders and panel, customer support, achievements (Amazon store only), tutorial, back;
// the language popup's choice (LanguageButtonControl) kept on OK and undone on Cancel.
public class OptionPanelTest : GameTest
{
	const string OptionScene = "Options\n\t+OptionPanel achButton=@Ach backButton=@Back soundButton=@Sound tutorialButton=@Tutorial " +
		"languageButton=@Language csButton=@CS soundSettingPanel=@SoundPanel touchBlock=@Block sfxSlider=@SoundPanel/SFX bgmSlider=@SoundPanel/BGM " +
		"versionLabel=@Version tutorialManager=@Tutorial\n\tAch\n" + Tappable + "\tBack\n" + Tappable + "\tLanguage\n" + Tappable + "\tCS\n" + Tappable +
		"\tSound pos=0,100\n" + Tappable + "\t\t+TweenPosition duration=0.2 enabled=false eventReceiver=@ callWhenFinished=SoundButtonTweenEnd\n" +
		"\tTutorial\n" + Tappable + "\t\t+TutorialManager enabled=false\n\tBlock\n\t\t+BoxCollider\n\tSoundPanel\n\t\t+UIPanel\n" +
		"\t\tSFX\n\t\t\t+UISlider eventReceiver=@ functionName=OnSFXSliderChange\n" +
		"\t\tBGM\n\t\t\t+UISlider eventReceiver=@ functionName=OnBGMSliderChange\n\tVersion\n\t\t+UILabel";

	static GameObject OpenOptions(string store)
	{
		StartGame();
		// CurrentStore is a static property written by reflection before the scenes load, so the
		// panel reads the store each test picks.
		typeof(Manager).GetProperty("CurrentStore").SetValue(null, store);
		// The map is loaded before Option so Back has a scene to return to.
		Manager.SceneManager.LoadScene(Scene.MapSelection);
		Manager.SceneManager.LoadScene(Scene.Option);
		GameObject options = Engine.Build(OptionScene);
		Engine.Step();
		return options;
	}

	[Fact]
	public void TheOptionsSetTheSoundAndGoBackWhereTheyWereOpenedFrom()
	{
		// The recorded request list is static, so it is cleared first and again at the end for an
		// exact comparison.
		Muneris.requests.Clear();
		GameObject options = OpenOptions("Google");
		Assert.Equal("v1.0.0 (a)", Part(options, "Version").GetComponent<UILabel>().text);
		Assert.False(Part(options, "Ach").active);
		Assert.False(Part(options, "SoundPanel").GetComponent<UIPanel>().enabled);

		// After the sound button's tween the panel is enabled and the touch block's collider is
		// off. The button has moved from 0,100 to -220,100.
		Click(Part(options, "Sound"));
		Engine.Run(12);
		Assert.True(Part(options, "SoundPanel").GetComponent<UIPanel>().enabled);
		Assert.False(Part(options, "Block").collider.enabled);
		Assert.Equal(new Vector3(-220, 100, 0), Part(options, "Sound").transform.localPosition);

		Part(options, "SoundPanel/SFX").GetComponent<UISlider>().sliderValue = 0.5f;
		Part(options, "SoundPanel/BGM").GetComponent<UISlider>().sliderValue = 0.25f;
		// The sliders write the profile's volumes directly. Back then leaves the music at the BGM
		// value 0.25 and returns to the map.
		Assert.Equal(0.5f, Manager.UserProfileManager.SoundEffectVolume);
		Assert.Equal(0.25f, Manager.UserProfileManager.BackgroundMusicVolume);
		Click(Part(options, "CS"));
		Assert.Equal(new[] { "ShowCustomerSupport" }, Muneris.requests);

		Click(Part(options, "Back"));
		Assert.Equal(0.25f, Get<AudioSource>(Manager.Audio, "music").volume);
		Assert.Equal("MapSelection", Application.loadedLevelName);
		Muneris.requests.Clear();
	}

	[Fact]
	public void TheTutorialButtonStartsTheTutorialAndTheAmazonStoreShowsAchievements()
	{
		GameObject options = OpenOptions("Amazon");
		// The overlay counter is compared with its value before the click, not with a fixed
		// number.
		int overlays = GameCircle.achievementsOverlayRequests;
		Click(Part(options, "Ach"));
		Assert.Equal(overlays + 1, GameCircle.achievementsOverlayRequests);

		Click(Part(options, "Tutorial"));
		Assert.True(Part(options, "Tutorial").GetComponent<TutorialManager>().enabled);
		Engine.Run(2);
		Assert.Equal("PlayGame", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Win/OK", "Korean", "Loading")]
	[InlineData("Win/No", "English", "Option")]
	public void TheLanguageChosenIsKeptOnOKAndUndoneOnCancel(string answer, string language, string level)
	{
		GameObject options = OpenOptions("Google");
		Click(Part(options, "Language"));
		Engine.Run(12);
		MessagePopup popup = Object.FindObjectOfType<MessagePopup>();
		UILabel title = Part(popup.gameObject, "Win/Title").GetComponent<UILabel>();
		Assert.Equal("Language - [00FFFF]English", title.text);

		// Win/4 picks Korean. The title text and font change and the profile's language switches
		// before any answer is given.
		Click(Part(popup.gameObject, "Win/4"));
		Assert.Equal("\uC5B8\uC5B4 - [00FFFF]\uD55C\uAD6D\uC5B4", title.text);
		Assert.Equal("GarfieldTxt_Small_ko", title.font.name);
		Assert.Equal(GameLanguage.Korean, Manager.UserProfileManager.CurrentLanguage);

		Click(Part(popup.gameObject, answer));
		Assert.Equal(language, Manager.UserProfileManager.CurrentLanguage.ToString());
		Assert.Equal(language, Localization.instance.currentLanguage);
		Assert.Equal(level, Application.loadedLevelName);
	}
}

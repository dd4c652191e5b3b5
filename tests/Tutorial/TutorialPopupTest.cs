/*
 * Opens the Tutorial popup through PopupManager with a definition for tutorial type 2, section 1,
 * and records the responses in answers. Which class comes up depends on the scene: with OldScreen
 * built it is the preloaded TutorialPopup, and otherwise it is a DialogPopup. Next waits for the
 * box's tween and then clicks a box button, so each test moves step by step, checking messages,
 * positions, the camera and the recorded responses.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The Tutorial popups step through the InGame section 1 (three steps): Confirm per step, Close at the end. The battle's
// is DialogPopup (Resources); the old tutorial screen keeps TutorialPopup in its PopupRoot, with its camera and anchors.
public class TutorialPopupTest : GameTest
{
	/// <summary>
	/// PopupRoot preloads P, whose TutorialPopup takes its points from the TutorialManagerOld on
	/// Right. The Next and Skip buttons send NextPressed and SkipPressed to P, and the Pointer and
	/// Box tweens report to P.
	/// </summary>
	const string OldScreen = @"Screen
	+PopupRoot preloadPopupList=@P
	Camera tag=MainCamera
		+Camera
		+TweenPosition duration=0.2 enabled=false
		+CameraMove
	Right pos=300,-250,0
		+TutorialManagerOld points=@Right
	P
		+UIPanel
		+UISprite
		+TutorialPopup manager=@Right screenPlane=@P pointer=@P/Pointer arrow=@P/Arrow message=@P/Box/Message nextButton=@P/Box/Next skipButton=@P/Box/Skip nextButtonLabel=@P/Box/Next/L skipButtonLabel=@P/Box/Skip/L tutorSprite=@P/Box tutorFace=@P/Box dialogBox=@P/Box
		Pointer
			+UISprite
			+TweenPosition duration=0.2 enabled=false eventReceiver=@P
			+UISpriteAnimationAdvanced enabled=false
		Arrow
			+UISprite
			+TweenPosition enabled=false
		Box
			+UISprite
			+TweenPosition enabled=false eventReceiver=@P
			Message
				+UILabel
			Next
				+UISprite
				+UIImageButton target=@P/Box/Next
				+BoxCollider
				+ButtonTransponder mode=byMessage msgReceiver=@P msgCall=NextPressed
				L
					+UILabel
			Skip
				+UISprite
				+UIImageButton target=@P/Box/Skip
				+BoxCollider
				+ButtonTransponder mode=byMessage msgReceiver=@P msgCall=SkipPressed
				L
					+UILabel";

	/// <summary>
	/// The list is shared across a test, so a second popup's responses are appended after the first
	/// popup's.
	/// </summary>
	List<PopupResponse> answers = new List<PopupResponse>();

	PopupController Show()
	{
		// The definition's key is PopupType.Tutorial's numeric value as text; its attributes pick
		// tutorial type 2 and section 1.
		Definition def = new Definition(((int)PopupType.Tutorial).ToString());
		def.AttributeMap = Utils.Hash("tutorialType", "2", "Section", "1");
		// Drops responses ordered above Close; Confirm, Close and Cancel all pass.
		return Manager.PopupManager.ShowPopup(PopupType.Tutorial, delegate(PopupResponse r) { if (r <= PopupResponse.Close) answers.Add(r); }, null, def);
	}

	static void Next(PopupController popup, string button)
	{
		// Fifteen frames let the box settle before the click.
		Engine.Run(15);
		Click(popup.transform.Find("Box/" + button).gameObject);
	}

	[Fact]
	public void TheDialogPopupStepsThroughTheSection()
	{
		StartGame();
		PopupController popup = Show();
		Assert.IsType<DialogPopup>(popup);
		Engine.Run(15);
		Assert.Equal("Welcome, Garfield! Monsters are coming out of that portal.", Text(popup, "Box/Message"));
		Assert.Equal("Next", Text(popup, "Box/Next/L"));
		// On the first step the box sits low, at y -200; on the third step it sits high, at y 200.
		Assert.Equal(new Vector3(0, -200, 0), popup.transform.Find("Box").localPosition);
		// Two Nexts confirm the first two steps, and the click on the last step closes the popup:
		// Confirm, Confirm, Close.
		Next(popup, "Next");
		Next(popup, "Next");
		Engine.Run(15);
		Assert.Equal("Hold the right arrow to walk to the right.", Text(popup, "Box/Message"));
		Assert.Equal("tutor_smile", popup.transform.Find("Box/Face").GetComponent<UISprite>().spriteName);
		Assert.Equal(new Vector3(0, 200, 0), popup.transform.Find("Box").localPosition);
		Click(popup.transform.Find("Box/Next").gameObject);
		// One frame lets the closed popup be destroyed, so Unity's null check on it turns false.
		Engine.Step();
		Assert.False(popup);
		Assert.Equal(new[] { PopupResponse.Confirm, PopupResponse.Confirm, PopupResponse.Close }, answers);
	}

	[Fact]
	public void TheOldTutorialPopupMovesTheCameraPointerAndArrowAndCanBeSkipped()
	{
		StartGame();
		Engine.Build(OldScreen);
		Transform camera = GameObject.Find("Camera").transform;
		PopupController popup = Show();
		Assert.IsType<TutorialPopup>(popup);
		// After the first Next the camera has moved to x 14 with CameraMove turned off, and Skip
		// is hidden on this step.
		Next(popup, "Next");
		Engine.Run(15);
		Assert.Equal(14f, camera.position.x);
		Assert.False(camera.GetComponent<CameraMove>().enabled);
		Assert.False(popup.transform.Find("Box/Skip").gameObject.active);
		Next(popup, "Next");
		// Thirty frames let the camera return to x 0 and the pointer reach the Right object's
		// position.
		Engine.Run(30);
		Assert.Equal(0f, camera.position.x);
		Assert.Equal(new Vector3(300, -250, 0), popup.transform.Find("Pointer").position);
		Assert.True(popup.transform.Find("Pointer").GetComponent<UISpriteAnimationAdvanced>().enabled);
		Assert.Equal(new Vector3(200, 0, 0), popup.transform.Find("Arrow").position);
		// The arrow's z angle is compared to three decimals, because Euler angles come back as
		// floats.
		Assert.Equal(90f, popup.transform.Find("Arrow").eulerAngles.z, 3);
		Assert.Equal("OK", Text(popup, "Box/Next/L"));
		Click(popup.transform.Find("Box/Next").gameObject);
		// Closing the last step gives control back to CameraMove.
		Assert.True(camera.GetComponent<CameraMove>().enabled);

		// Skip on the second popup ends it with Cancel, which is appended after the earlier
		// answers.
		popup = Show();
		Next(popup, "Skip");
		Assert.Equal(new[] { PopupResponse.Confirm, PopupResponse.Confirm, PopupResponse.Confirm, PopupResponse.Close, PopupResponse.Cancel }, answers);
	}

	// A first step whose pointer moves to its anchor, in a popup away from the world's origin.
	[Fact]
	public void TheOldTutorialPopupsPointerMovesToItsAnchorThenAnimates()
	{
		StartGame();
		// Moving P to x 100 puts the popup off the world's origin, yet the pointer must still land
		// on Right's world position.
		Engine.Build(OldScreen.Replace("\tP\n", "\tP pos=100,0,0\n"));
		// Edits the definition that TutorialConfig holds, so the popup shown next reads the
		// UI:Right anchor and the movement flag from it.
		Definition welcome = (Definition)Manager.TutorialConfig.GetTutorialListBySection(TutorialType.InGame, "1")[0];
		welcome.AttributeMap["pointerPosition"] = "UI:Right";
		welcome.AttributeMap["pointerMovement"] = "1";
		PopupController popup = Show();
		Engine.Run(30);
		Assert.Equal(new Vector3(300, -250, 0), popup.transform.Find("Pointer").position);
		Assert.True(popup.transform.Find("Pointer").GetComponent<UISpriteAnimationAdvanced>().enabled);
	}
}

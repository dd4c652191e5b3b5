using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The pause popup: resume, restart and exit (asking first, but in the tutorial), the Escape key.
public class PausePopupTest : GameTest
{
	List<PopupResponse> answers = new List<PopupResponse>();

	PopupController ShowPause()
	{
		return ShowPopup(((int)PopupType.Pause).ToString(), answers.Add, "Title", "Pause", "RestartButtonLabel", "Restart");
	}

	static GameObject Button(PopupController popup, string name)
	{
		return popup.transform.Find("Win/" + name).gameObject;
	}

	static MessagePopup Question()
	{
		return Object.FindObjectOfType<MessagePopup>();
	}

	[Fact]
	public void EscapeInBattlePausesItsTimeUntilContinue()
	{
		StartGame();
		BattleScene.Build();
		GameObject.Find("Right").SendMessage("OnPress", true);
		Transform hero = Units().SummonedHero.transform.parent;
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(12);
		PopupController pause = Object.FindObjectOfType<PausePopup>();
		Assert.Equal(new[] { "Pause", "Continue", "Restart", "Exit" }, new[] { Text(pause, "Win/Title"), Text(pause, "Win/Continue/L"), Text(pause, "Win/Restart/L"), Text(pause, "Win/Exit/L") });
		float mp = MPGenerator.PlayerMP;
		Vector3 at = hero.position;
		Engine.Run(50);
		Assert.Equal(mp, MPGenerator.PlayerMP);
		Assert.Equal(at, hero.position);

		Click(Button(pause, "Continue"));
		Engine.Run(12);
		Assert.False(pause);
		Assert.True(MPGenerator.PlayerMP > mp);
		Assert.NotEqual(at, hero.position);
	}

	[Fact]
	public void PauseResumesOnEscapeAndRestartsAfterAsking()
	{
		StartGame();
		PopupController pause = ShowPause();
		Assert.Equal("Restart", Button(pause, "Restart/L").GetComponent<UILabel>().text);
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(12);
		Assert.Equal(new[] { PopupResponse.FinishShow, PopupResponse.Cancel, PopupResponse.FinishHide }, answers);
		Assert.False(pause);

		pause = ShowPause();
		Click(Button(pause, "Restart"));
		Engine.Run(12);
		Assert.Equal("Warning", Question().transform.Find("Win/Title").GetComponent<UILabel>().text);
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(12);
		Assert.Null(Question());

		Click(Button(pause, "Restart"));
		Engine.Run(12);
		Click(Question().transform.Find("Win/OK").gameObject);
		Engine.Run(2);
		Assert.Equal("PlayGame", Application.loadedLevelName);
		Assert.False(pause);
	}

	[Fact]
	public void ExitAsksThenGoesBackToTheOptionsOrTheMap()
	{
		StartGame();
		Manager.SceneManager.LoadScene(Scene.Option);
		Manager.SceneManager.LoadScene(Scene.PlayGame);
		PopupController pause = ShowPause();
		Click(Button(pause, "Exit"));
		Engine.Run(12);
		Click(Question().transform.Find("Win/OK").gameObject);
		Engine.Run(2);
		Assert.Equal(Scene.Option, Manager.SceneManager.CurrentScene);

		Manager.SceneManager.LoadScene(Scene.MapSelection);
		Manager.SceneManager.LoadScene(Scene.PlayGame);
		Click(Button(ShowPause(), "Exit"));
		Engine.Run(12);
		Click(Question().transform.Find("Win/OK").gameObject);
		Engine.Run(2);
		Assert.Equal(Scene.MapSelection, Manager.SceneManager.CurrentScene);
	}

	[Fact]
	public void InTheTutorialPauseHasNoRestartAndExitsWithoutAsking()
	{
		StartGame();
		Manager.SceneManager.LoadScene(Scene.Tutorial);
		PopupController pause = ShowPause();
		Assert.False(Button(pause, "Restart").activeInHierarchy);

		Click(Button(pause, "Exit"));
		Engine.Run(2);
		Assert.Equal(Scene.MapSelection, Manager.SceneManager.CurrentScene);
		Assert.True(Manager.UserProfileManager.GetSelectedProfile().isPassedTutorial);
	}
}

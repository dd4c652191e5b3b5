/*
 * Each test ends a battle in one way and checks the result: destroying a portal, killing the hero,
 * clearing both waves, letting the timer run out, or taking or refusing a revive. The checks read
 * the machine state, the ResultPopup title, and the coins, progress and gems saved in the selected
 * profile.
 */
using UnityEngine;
using Xunit;

// The deaths of the portals, the hero and the last enemy, and the match clock, end the battle with its result.
public class WinLoseTest : GameTest
{
	/// <summary>
	/// Looks up a child of the ResultPopup, such as its title or OK button.
	/// </summary>
	static Transform Result(string part)
	{
		return Object.FindObjectOfType<ResultPopup>().transform.Find(part);
	}

	[Fact]
	public void DestroyingTheEnemyPortalWinsForEveryUnitAndSavesTheAwardAndTheStage()
	{
		StartGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		BattleScene.Build();
		Character ally = Units().UnitSpawn("G01").GetComponentInChildren<Character>();
		Character enemy = Units().UnitSpawn("M01", new Vector3(20, 0, 0), UnitOwner.Enemy).GetComponentInChildren<Character>();

		Units().EnemyPortal.DealDamage(10000f);
		Engine.Run(80);

		Assert.Equal("End", State(ally));
		Assert.Equal("GameEnd", GameObject.Find("GameCore").GetComponent<PlayMakerFSM>().Fsm.ActiveState.Name);
		Assert.True(enemy.Hp <= 0f);
		Assert.Equal("Victory!", Result("Win/Title").GetComponent<UILabel>().text);
		// 560 is the starting 500 coins plus the 60 award shown by ResultPanel.
		Assert.Equal(560, profile.Coins);
		Assert.Equal(2, profile.LevelProgress[1]);
		Click(Result("Win/OK").gameObject);
		// Clicking OK loads the map selection scene.
		Assert.Equal("MapSelection", Application.loadedLevelName);
	}

	[Fact]
	public void WinningTheLastStageOfADungeonOpensTheNextOne()
	{
		StartGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// Winning stage 20, the last one, at progress 20 moves progress to 21, and that unlocks
		// dungeon 2.
		profile.CurrentStage = 20;
		profile.LevelProgress[1] = 20;
		BattleScene.Build();

		Units().EnemyPortal.DealDamage(10000f);
		Engine.Run(80);

		Assert.Equal(21, profile.LevelProgress[1]);
		Assert.True(profile.IsDungeonUnlocked(2));
	}

	[Fact]
	public void KillingTheLastEnemyOfTheLastWaveWins()
	{
		StartGame();
		BattleScene.Build();
		Engine.Run(160);
		KillEnemies();
		Engine.Run(210);
		KillEnemies();
		Engine.Run(60);

		Assert.Equal(PlayerWinLose.Win, GameObject.Find("GameCore").GetComponent<LevelManager>().playerWinLose);
		// With both waves cleared, the progress bar is full.
		Assert.Equal(1f, GameObject.Find("ProgressBar/Bar").GetComponent<UIFilledSprite>().fillAmount);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LosingTheHeroOrTheHomePortalLosesAndKeepsNothing(bool hero)
	{
		StartGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		BattleScene.Build();

		(hero ? Units().SummonedHero : Units().HomePortal).DealDamage(10000f);
		Engine.Run(60);

		Assert.Equal("Defeat", Result("Win/Title").GetComponent<UILabel>().text);
		// The profile keeps its starting 500 coins and progress 1, so nothing is saved on a loss.
		Assert.Equal(500, profile.Coins);
		Assert.Equal(1, profile.LevelProgress[1]);
	}

	[Fact]
	public void TimeUpIsADraw()
	{
		StartGame();
		FakePvp();
		BattleScene.Build();
		// A 1-second limit makes the PVP clock run out within the 60 steps.
		Set(GameObject.Find("Timer").GetComponent<GameTimer>(), "timeLimit", 1f);
		Engine.Run(60);

		Assert.Equal("Draw", Result("Win/Title").GetComponent<UILabel>().text);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AHeroOutOfLifeMayBeRevivedOnceForAGem(bool revive)
	{
		StartGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.Gems = 1;
		BattleScene.Build();
		Hero hero = Units().SummonedHero;

		hero.DealDamage(10000f);
		Engine.Run(25);
		// The hero's machine is off while the revive popup waits for an answer.
		Assert.False(hero.Fsm.enabled);
		Click(Object.FindObjectOfType<RevivePopup>().transform.Find(revive ? "Win/OK" : "Win/No").gameObject);
		Engine.Run(60);

		// Reviving spends the single gem. Refusing keeps it and loses the battle.
		Assert.Equal(revive ? 0 : 1, profile.Gems);
		Assert.Equal(revive ? PlayerWinLose.Normal : PlayerWinLose.Lose, GameObject.Find("GameCore").GetComponent<LevelManager>().playerWinLose);
		if (revive)
		{
			Assert.Equal(hero.MaxHp, hero.Hp);
			hero.DealDamage(10000f);
			Engine.Run(60);
			// A second death brings no revive popup and loses at once.
			Assert.Null(Object.FindObjectOfType<RevivePopup>());
			Assert.Equal(PlayerWinLose.Lose, GameObject.Find("GameCore").GetComponent<LevelManager>().playerWinLose);
		}
	}
}

/*
 * Builds the battle and reads the NGUI labels and sprites of the battle screen after fixed step
 * counts. Arrow buttons are pressed by sending OnPress, the home portal is damaged to raise the
 * alert, and a ResultPanel is built from scene text and filled once the enemy portal is destroyed.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Xunit;

// The battle screen's InGamePanel, HeroControlButton, HomeAlert and ResultPanel (its SetupResult is run at the game end).
public class BattleUITest : GameTest
{
	[Fact]
	public void InGamePanelShowsTheHeroTheStageAndTheLastWaveWarning()
	{
		StartGame();
		BattleScene.Build();
		UILabel message = GameObject.Find("InGamePanel/Message").GetComponent<UILabel>();
		Assert.Equal("icon_hero1_s", GameObject.Find("InGamePanel/Hero").GetComponent<UISprite>().spriteName);

		Engine.Step();
		// After one step the message shows the stage, and 101 steps later it says "Fight!".
		Assert.Equal("Stage 1-1", message.text);
		Engine.Run(101);
		Assert.Equal("Fight!", message.text);

		Engine.Run(60);
		// KillEnemies clears the first wave, and the last-wave warning appears within 220 steps.
		KillEnemies();
		Engine.Run(220);
		Assert.Equal("A big wave is coming!", message.text);
	}

	[Fact]
	public void TheStartEffectRunsOnAMessageLabelThatHoldsItsTweens()
	{
		StartGame();
		// Two disabled tween components are inserted as children of the Message line: the tabs set
		// the nesting in the scene text. The start effect must still finish on a label that holds
		// them.
		BattleScene.Play(Engine.Build(BattleScene.Text().Replace("\t\t\tMessage\n", "\t\t\tMessage\n\t\t\t\t+TweenPosition enabled=false\n\t\t\t\t+TweenColor enabled=false\n")), new SummonControl());
		Engine.Run(110);
		Assert.Equal("Fight!", GameObject.Find("InGamePanel/Message").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ArrowsMoveTheHeroAndHomeAlertShowsWhileThePortalIsHitFarFromIt()
	{
		StartGame();
		BattleScene.Build();
		UnitManager units = Units();
		Transform hero = units.SummonedHero.transform.parent;
		GameObject right = GameObject.Find("UI/Right");

		right.SendMessage("OnPress", true);
		Engine.Run(100);
		right.SendMessage("OnPress", false);
		Engine.Run(10);
		// 100 steps pressed and 10 released move the hero to 5.5, checked to one decimal place.
		Assert.Equal(5.5f, hero.position.x, 1);

		UISprite alert = GameObject.Find("Alert").GetComponent<UISprite>();
		units.HomePortal.DealDamage(10f);
		// The alert is on right after the hit and off 160 steps later.
		Assert.True(alert.enabled);
		Engine.Run(160);
		Assert.False(alert.enabled);
	}

	[Fact]
	public void ResultPanelShowsTheWinsAwardAndCollectedCoins()
	{
		StartGame();
		BattleScene.Build();
		// In this text @ names a child to use as the field's value, and ; separates array entries.
		// Several fields share W and T.
		ResultPanel panel = Engine.Build("Panel\n\t+ResultPanel resultTitle=@T resultInfo=@A;@B;@C result=@T award=@W awardGoldIcon=@W collected=@W collectedGoldIcon=@W\n\tT\n\t\t+UISprite\n\tA\n\t\t+UILabel\n\tB\n\t\t+UILabel\n\tC\n\t\t+UILabel\n\tW\n\t\t+UISprite").GetComponent<ResultPanel>();
		Engine.Step();

		Units().EnemyPortal.DealDamage(10000f);
		Engine.Run(60);
		// SetupResult is called by hand once the battle has ended.
		panel.SetupResult();

		Assert.Equal("result_title_victory", panel.resultTitle.spriteName);
		Assert.Equal(new[] { "60", "0", "60" }, System.Array.ConvertAll(panel.resultInfo, delegate(UILabel l) { return l.text; }));
	}
}

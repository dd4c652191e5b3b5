using UnityEngine;
using Xunit;

// J31: the battle screen's InGamePanel, HeroControlButton and HomeAlert.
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
		Assert.Equal("Stage 1-1", message.text);
		Engine.Run(100);
		Assert.Equal("Fight!", message.text);

		Engine.Run(60);
		foreach (Character enemy in new System.Collections.Generic.List<Character>(GameObject.Find("GameCore").GetComponent<UnitManager>().UnitCounter.EnemySpawnList.Values))
		{
			if (enemy.UnitType != UnitType.Base)
			{
				enemy.DealDamage(10000f);
			}
		}
		Engine.Run(220);
		Assert.Equal("A big wave is coming!", message.text);
	}

	[Fact]
	public void ArrowsMoveTheHeroAndHomeAlertShowsWhileThePortalIsHitFarFromIt()
	{
		StartGame();
		BattleScene.Build();
		UnitManager units = GameObject.Find("GameCore").GetComponent<UnitManager>();
		Transform hero = units.SummonedHero.transform.parent;
		GameObject right = GameObject.Find("UI/Right");

		right.SendMessage("OnPress", true);
		Engine.Run(100);
		right.SendMessage("OnPress", false);
		Engine.Run(10);
		Assert.Equal(5.5f, hero.position.x, 1);

		UISprite alert = GameObject.Find("Alert").GetComponent<UISprite>();
		units.HomePortal.DealDamage(10f);
		Assert.True(alert.enabled);
		Engine.Run(160);
		Assert.False(alert.enabled);
	}
}

/*
 * Builds an info panel placed at y -400 with three enemy slots and checks what opening it does.
 * The first two slots get frozen, scaled enemy models. An item's info then slides the panel to
 * 0,0, and the close button slides it back.
 */
using UnityEngine;
using Xunit;

// The info panel: the stage's enemies shown frozen at their places, an item's info, sliding in and out by the close button.
public class InfoPanelTest : GameTest
{
	[Fact]
	public void TheInfoPanelShowsTheStagesEnemiesFrozenAndSlidesItsInfoInAndOut()
	{
		StartGame();
		GameObject info = Engine.Build("Info pos=0,-400\n\t+InfoPanel objectName=@Name objectDesc=@Desc image=@Image closeButtonDispatcher=@Close " +
			"enemyLabels=@E1;@E2;@E3 panelTween=@ showInfoPos=0,0 hideInfoPos=0,-400\n\t+TweenPosition duration=0.2 enabled=false\n" +
			"\tName\n\t\t+UILabel\n\tDesc\n\t\t+UILabel\n\tImage\n\t\t+UISprite\n\tClose\n\t\t+BoxCollider\n\t\t+UIButtonEventDispatcher\n" +
			"\tE1 pos=-100,0\n\tE2 pos=100,0\n\tE3");
		InfoPanel panel = info.GetComponent<InfoPanel>();
		Engine.Step();

		// Each model sits at its slot's world position: E2's x 100 with the panel's y -400 gives
		// 100,-400. It is at 0.4 scale, with its state machine off and no HUD child. E3 gets no
		// model.
		Transform enemy = info.transform.Find("E2/M02");
		Assert.Equal(new Vector3(100, -400, 0), enemy.position);
		Assert.Equal(new Vector3(0.4f, 0.4f, 0.001f), enemy.localScale);
		Assert.False(enemy.GetComponentInChildren<PlayMakerFSM>().enabled);
		Assert.Null(enemy.Find("HUD"));
		Assert.NotNull(info.transform.Find("E1/M01"));
		Assert.Equal(0, info.transform.Find("E3").childCount);

		// The item's name label and icon sprite are filled before the panel slides in.
		panel.setupInfo(Manager.ItemConfig.GetDefinitionByInternalKey("CI07_MPPotion"));
		panel.showInfo(true);
		Engine.Run(12);
		Assert.Equal(Localization.instance.Get("txt_CI07Name"), info.transform.Find("Name").GetComponent<UILabel>().text);
		Assert.Equal("icon_mppotion", info.transform.Find("Image").GetComponent<UISprite>().spriteName);
		Assert.Equal(Vector3.zero, info.transform.localPosition);

		Click(info.transform.Find("Close").gameObject);
		Engine.Run(12);
		Assert.Equal(new Vector3(0, -400, 0), info.transform.localPosition);
	}
}

/*
 * Builds two buttons that share a cooldown group, presses one, and follows both fills as frames
 * pass.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A summon button's cooldown (UIFilledButton over NGUI sprites).
public class UIFilledButtonTest : GameTest
{
	const string Button = "Button\n\t+BoxCollider\n\t+UIFilledButton normalSprite=summon disabledSprite=summon_off\n\tIcon\n\t\t+UISprite spriteName=summon\n\tFill\n\t\t+UIFilledSprite fillAmount=0";

	[Fact]
	public void APressStartsTheCooldownOfTheGroupThatRunsDownWithTime()
	{
		UIFilledButton a = Engine.Build(Button).GetComponent<UIFilledButton>();
		UIFilledButton b = Engine.Build(Button).GetComponent<UIFilledButton>();
		a.CoolDownGroup = new List<UIFilledButton> { a, b };
		// With a one-second group duration, 25 frames take the fill from 1 to 0.5, and a press
		// meanwhile changes nothing. After 51 frames in all the fill is 0 and the normal sprite is
		// back.
		a.SetGroupFillDuration(1);
		Engine.Step();

		Click(a.gameObject);
		Assert.True(a.filling && b.filling);
		Assert.Equal(1, b.fillTarget.fillAmount);
		Assert.Equal("summon_off", a.target.spriteName);

		Engine.Run(25);
		Click(a.gameObject);
		Assert.Equal(0.5f, a.fillTarget.fillAmount, 3);
		Assert.Equal(0.5f, b.fillTarget.fillAmount, 3);

		Engine.Run(26);
		Assert.False(a.filling || b.filling);
		Assert.Equal(0, a.fillTarget.fillAmount);
		Assert.Equal("summon", b.target.spriteName);
	}
}

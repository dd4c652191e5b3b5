using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The PVP lobby popup: what it shows, and its countdown ending in Timesup.
public class LobbyPopupTest : GameTest
{
	[Fact]
	public void LobbyShowsItsKeysAndCountsDownToTimesup()
	{
		StartGame();
		List<PopupResponse> answers = new List<PopupResponse>();
		PopupController popup = ShowPopup(((int)PopupType.Lobby).ToString(), answers.Add, "PopupIcon", "icon_pvp", "Title", "Lobby", "Message", "Waiting", "MessagePosition", "0,40",
			"MessageLineWidth", "300", "MessagePivot", "left", "CountDownSecond", "2", "MessageIcon", "icon_vs", "IconMessage", "vs",
			"CancelButtonLabel", "Leave", "OKButtonVisible", "false");

		UILabel message = Get<UILabel>(popup, "message");
		Assert.Equal("icon_pvp", Get<UISprite>(popup, "popupIcon").spriteName);
		Assert.Equal(new Vector3(0, 40, -1), message.transform.localPosition);
		Assert.Equal(300, message.lineWidth);
		Assert.Equal(UIWidget.Pivot.Left, message.pivot);
		Assert.True(Get<UISprite>(popup, "messageIcon").enabled);
		Assert.Equal("Leave", Get<UILabel>(popup, "cancelButtonLabel").text);
		Assert.False(popup.transform.Find("Win/OK").gameObject.active);
		Assert.False(popup.transform.Find("Win/X").gameObject.active);
		Assert.Equal("2", Get<UILabel>(popup, "countDownMessage").text);

		Engine.Run(50);
		Assert.Equal("1", Get<UILabel>(popup, "countDownMessage").text);
		Engine.Run(62);
		Assert.Equal(new[] { PopupResponse.FinishShow, PopupResponse.FinishHide, PopupResponse.Timesup }, answers);
		Assert.False(Manager.PopupManager.IsShowing);
	}
}

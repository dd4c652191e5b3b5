using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The message popup, its buttons and the PopupRoot preload list, and how PopupManager opens and hides popups.
public class MessagePopupTest : GameTest
{
	List<PopupResponse> answers = new List<PopupResponse>();

	static GameObject Part(PopupController popup, string path)
	{
		return popup.transform.Find(path).gameObject;
	}

	[Fact]
	public void MessagePopupShowsItsKeysAndAnswersConfirm()
	{
		StartGame();
		PopupController popup = ShowPopup("1", answers.Add, "Title", "Warning", "Message", "Sure?", "PopupIcon", "caution_title", "OKButtonLabel", "Yes",
			"CancelButtonLabel", "No", "MessagePosition", "10,20", "Image", "btn_PVP", "BannerVisible", "false");

		Assert.Equal("Warning", Part(popup, "Win/Title").GetComponent<UILabel>().text);
		Assert.Equal("Sure?", Part(popup, "Win/Message").GetComponent<UILabel>().text);
		Assert.Equal(new Vector3(10, 20, -1), Part(popup, "Win/Message").transform.localPosition);
		Assert.Equal("caution_title", Part(popup, "Win/Icon").GetComponent<UISprite>().spriteName);
		Assert.True(Part(popup, "Win/Image").active);
		Assert.False(Part(popup, "Win/Banner").active);
		Assert.Equal("Yes", Part(popup, "Win/OK/L").GetComponent<UILabel>().text);
		Assert.Equal("No", Part(popup, "Win/No/L").GetComponent<UILabel>().text);
		Assert.False(Part(popup, "Win/X").active);

		Click(Part(popup, "Win/OK"));
		Engine.Run(12);
		Assert.Equal(new[] { PopupResponse.FinishShow, PopupResponse.Confirm, PopupResponse.FinishHide }, answers);
		Assert.False(popup);
	}

	[Theory]
	[InlineData("Win/OK", PopupResponse.Confirm)]
	[InlineData("Win/No", PopupResponse.Cancel)]
	[InlineData("Win/X", PopupResponse.Close)]
	public void EachButtonGivesItsResponse(string button, PopupResponse response)
	{
		StartGame();
		PopupController popup = ShowPopup("1", answers.Add, "OKButtonLabel", "OK", "CancelButtonLabel", "Cancel", "CloseButtonVisible", "True");
		Click(Part(popup, button));
		Assert.Equal(new[] { PopupResponse.FinishShow, response }, answers);
	}

	[Fact]
	public void PopupsHideByTicketByTypeAndLastFirst()
	{
		StartGame();
		PopupManager popups = Manager.PopupManager;
		PopupController first = ShowPopup("1", answers.Add);
		PopupController loading = ShowPopup("13", answers.Add, "Message", "Wait");
		PopupController store = ShowPopup("a store message's reason", answers.Add);
		Assert.Equal(PopupType.Loading, loading.GetPopupType());
		Assert.Equal(PopupType.Massage, store.GetPopupType());

		popups.HideLastPopup();
		popups.ForceHidePopup(PopupType.Loading);
		Engine.Run(12);
		Assert.False(store);
		Assert.False(loading);
		Assert.True(popups.IsShowing);

		popups.HidePopup(first.showTicket);
		Assert.False(popups.IsShowing);
		Engine.Run(12);
		Assert.False(first);
	}

	[Fact]
	public void APopupRootsPreloadedPopupIsShownUnderIt()
	{
		StartGame();
		GameObject root = Engine.Build("UI\n\t+PopupRoot preloadPopupList=@Note\n\tNote\n\t\t+UIPanel\n\t\t+UISprite\n\t\t" +
			"+TweenScaleWithBounce enabled=false\n\t\t+MessagePopup popupType=Banner screenPlane=@Note animationObject=@Note");

		PopupController popup = Manager.PopupManager.ShowPopup(PopupType.Banner, null);

		Assert.Equal(PopupType.Banner, popup.GetPopupType());
		Assert.Same(root.transform, popup.transform.parent);
	}
}

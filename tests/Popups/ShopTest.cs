using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shop and transfer popups, M2Wrapper: ads by scene, actions, advert banners, and the store's purchase answers.
public class ShopTest : GameTest
{
	static string MessageTitle()
	{
		return GameObject.Find("Massage(Clone)").transform.Find("Win/Title").GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheShopListsThePackagesWhichBuyThroughTheStoreWhenConnected()
	{
		StartGame();
		List<PopupResponse> answers = new List<PopupResponse>();
		Click(Engine.Build("Buy\n\t+BoxCollider\n\t+BuyButton popup=Shop"));
		Engine.Run(12);
		ShopPopup shop = Object.FindObjectOfType<ShopPopup>();
		shop.responseHandler += answers.Add;
		ShopPackage[] packages = shop.GetComponentsInChildren<ShopPackage>();
		Assert.Equal(3, packages.Length);
		Assert.Equal("icon_gems_pile", Get<UISprite>(packages[1], "icon").spriteName);
		Assert.Equal("120", Get<UILabel>(packages[1], "qtyLabel").text);
		Assert.Equal("$4.99", Get<UILabel>(packages[1], "priceLabel").text);

		Click(packages[1].transform.Find("Buy").gameObject);
		Engine.Run(12);
		Assert.Equal("Connection error", MessageTitle());
		Manager.PopupManager.HideLastPopup();
		Engine.Run(12);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Click(packages[1].transform.Find("Buy").gameObject);
		Engine.Run(12);
		Assert.Null(GameObject.Find("Loading(Clone)"));
		Assert.Equal("Purchase failed", MessageTitle());
		Manager.PopupManager.HideLastPopup();
		Engine.Run(12);

		Click(shop.transform.Find("Win/X").gameObject);
		Assert.Equal(PopupResponse.Close, answers[0]);
	}

	[Fact]
	public void ACancelledPurchaseOnlyHidesTheLoadingPopup()
	{
		GameObject game = StartGame();
		Manager.PopupManager.ShowPopup(PopupType.Loading, null);
		game.SendMessage("onPurchaseCancelled", "gems_small");
		Engine.Run(12);
		Assert.False(Manager.PopupManager.IsShowing);
	}

	[Fact]
	public void TheTransferPopupChoosesUpToThePlayersGems()
	{
		StartGame();
		Manager.UserProfileManager.GetSelectedProfile().Gems = 2;
		Click(Engine.Build("Transfer\n\t+BoxCollider\n\t+TransferButton"));
		Engine.Run(12);
		Transform popup = Object.FindObjectOfType<TransferPopup>().transform;
		Click(popup.Find("Win/More").gameObject);
		Click(popup.Find("Win/More").gameObject);
		Assert.Equal("2", popup.Find("Win/Gems").GetComponent<UILabel>().text);
		Assert.Equal("200", popup.Find("Win/Cookies").GetComponent<UILabel>().text);
		Click(popup.Find("Win/Less").gameObject);
		Assert.Equal("100", popup.Find("Win/Cookies").GetComponent<UILabel>().text);

		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		int coins = profile.Coins;
		Click(popup.Find("Win/OK").gameObject);
		Assert.Equal(1, profile.Gems);
		Assert.Equal(coins + 100, profile.Coins);
	}

	[Fact]
	public void APaidPurchaseAndTheStoresGemCreditsReachThePurse()
	{
		StartGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		int gems = profile.Gems;
		Muneris.PayNextPurchase();
		Manager.M2Wrapper.PurchasePackage("gems_large");
		Engine.Run(12);
		Assert.Equal(gems + 120, profile.Gems);
		Assert.Equal("Thank you!", MessageTitle());
		Manager.PopupManager.HideLastPopup();
		Engine.Run(12);

		Muneris.QueueMessage("Daily bonus", "Bonus gems", 5);
		Manager.SceneManager.LoadScene(Scene.UserProfile);
		Engine.Run(12);
		Muneris.requests.Clear();
		Assert.Equal(gems + 125, profile.Gems);
		Assert.Equal("Bonus gems", GameObject.Find("Massage(Clone)").transform.Find("Win/Message").GetComponent<UILabel>().text);
	}

	[Fact]
	public void M2WrapperSetsAdsByScenesCompletesAnActionOnceAndReadsAdvertBanners()
	{
		StartGame();
		Muneris.requests.Clear();
		Manager.SceneManager.LoadScene(Scene.UserProfile);
		Manager.SceneManager.LoadScene(Scene.PlayGame);
		Manager.M2Wrapper.CompleteAction("FinishedTutorial");
		Manager.M2Wrapper.CompleteAction("FinishedTutorial");
		Assert.Equal(new[] { "LoadAds main Top", "CloseAds", "CompleteAction FinishedTutorial" }, Muneris.requests);

		Muneris.cargo = "{\"advBanner\":{\"1\":{\"url\":\"http://a\",\"imgUrl\":\"http://a.png\"},\"2\":{\"url\":\"http://b\"}}}";
		Manager.M2Wrapper.LoadAdvBanner();
		Muneris.cargo = string.Empty;
		Muneris.requests.Clear();
		Assert.Equal("http://a.png", Manager.M2Wrapper.GetAdvBanner()["imgUrl"]);
	}
}

/*
 * Bridges the game to the Muneris SDK for banner and takeover ads, offer walls, server messages
 * that grant gems, store purchases and a JSON banner list. For a target scene, LoadAdsWithScene
 * decides whether banners are shown or hidden and whether messages are checked, and resuming the
 * app can load a featured takeover. Purchases run in two halves: PurchasePackage shows a loading
 * popup and sends the request, then one of the onPurchase handlers closes that popup and, on
 * success, credits the package. Message listeners add granted gems to the user profile's cache,
 * and GetCredits pays that cache out with a single popup. The nested listener classes at the end
 * receive the SDK callbacks.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Collections;



public class M2Wrapper : MonoBehaviour {
	/// <summary>
	/// Keys read from each banner object in the cargo JSON, and also the keys of the dictionaries
	/// GetAdvBanner returns.
	/// </summary>
	public const string KEY_BANNER_URL = "url";
	public const string KEY_BANNER_IMG_URL = "imgUrl";
	/// <summary>
	/// Set by M2TakeoverDelegate on the first takeover it allows; nothing here clears it, so later
	/// takeovers through that delegate are refused.
	/// </summary>
	public static bool isShowedTakeover = false;
	/// <summary>
	/// Banner entries parsed by LoadAdvBanner, each holding url and imgUrl; null until the first
	/// load.
	/// </summary>
	private List<Dictionary<string, string>> advBanner;
	public Muneris munerisInstance;
	/// <summary>
	/// Loading popup from the latest PurchasePackage call, closed by whichever purchase handler
	/// runs.
	/// </summary>
	private MessagePopup loadingPopup;

	/// <summary>
	/// Pays out the gems M2MessageDelegate accumulated in CachedGems, and does nothing when the
	/// cache is zero or below.
	/// </summary>
	public void GetCredits() {
		int gems = Manager.UserProfileManager.CachedGems;
		
		if (gems > 0) {
			// The cache is cleared before crediting, so a later call does not pay the same gems
			// again.
			Manager.UserProfileManager.CachedGems = 0;
			Localization localization = Localization.instance;
			Hashtable attributeMap = new Hashtable();
			attributeMap.Add("Title", " ");

			// A negative amount is passed, the sign this class uses for every credit; a cache of
			// 15 passes -15.
			Manager.UpgradeManager.Purchase(BuyUnit.Gems, -gems);
			// The text is the reason of the last crediting message, stored by M2MessageDelegate.
			attributeMap.Add("Message", Manager.UserProfileManager.CachedMsg);
			attributeMap.Add("PopupIcon", "icon_caution");
			attributeMap.Add("OKButtonLabel", localization.Get("txt_OK"));			
			Definition def = new Definition(((int)PopupType.Massage).ToString());
			def.AttributeMap = attributeMap;
			Manager.PopupManager.ShowPopup(null, def);			
		}
	}

	
	public void GetMessages() {	
		Debug.Log(">>> Muneris: GetMessages");
		// Passes a one-element array holding the enum's default value, whereas CheckMessages asks
		// for Virtual and Social.
		Muneris.CheckMessages(new Muneris.MessageType[1], new M2MessageDelegate());
	}
		
	void Start() {	
        // Routes Muneris event messages to this object; PurchasePackage sets it again before each
        // request.
        munerisInstance.eventMessageTarget = this.gameObject;
	
	}
	
	/// <summary>
	/// Gameplay, hero and tutorial scenes hide banners; the profile, upgrade and lobby scenes load
	/// them. The title screen and those three menus also check messages, and any other scene
	/// changes nothing.
	/// </summary>
	public void LoadAdsWithScene(Scene targetScene)
	{
		switch (targetScene)
		{
			case Scene.PlayGame:
				HideBannerAds();
				break;
			case Scene.OP_Hero1:
				HideBannerAds();
				break;
			case Scene.OP_Hero2:
				HideBannerAds();
				break;
			case Scene.OP_Hero3:
				HideBannerAds();
				break;
			case Scene.Tutorial:
				HideBannerAds();
				break;
			case Scene.Title:
				HideBannerAds();
				CheckMessages();
				break;				
			case Scene.UserProfile:
				LoadBannerAds();
				CheckMessages();
				break;
			case Scene.UpgradeMenu:
				LoadBannerAds();
				CheckMessages();
				break;
			case Scene.Lobby:
				LoadBannerAds();
				CheckMessages();
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Acts only on resume (pause is false) and only in the title, option, profile and map
	/// selection scenes.
	/// </summary>
	void OnApplicationPause(bool pause)	
	{
		if(!pause) {			
			if(Manager.SceneManager.CurrentScene == Scene.Title
				|| Manager.SceneManager.CurrentScene == Scene.Option
				|| Manager.SceneManager.CurrentScene == Scene.UserProfile
				|| Manager.SceneManager.CurrentScene == Scene.MapSelection)
			{
				// A float from 0 to 10 exceeds 7 about 30 percent of the time, so roughly three
				// resumes in ten load a takeover, and M2TakeoverDelegate lets only the first of
				// them show.
				if(UnityEngine.Random.Range(0f, 10f) > 7f)
				{
					LoadFeaturedAds();
				}
			}
		}
	}
	
	/// <summary>
	/// Reports each action name once, for as long as the PlayerPrefs key survives: the key doubles
	/// as a sent flag, so repeated calls with the same name do nothing.
	/// </summary>
	public void CompleteAction(string actionName) {
		if(!PlayerPrefs.HasKey(actionName)) {
			PlayerPrefs.SetInt(actionName, 1);
			Muneris.CompleteAction(actionName);
		}
	}
	
	public void CheckMessages() {
		Muneris.MessageType[] messageTypes = new Muneris.MessageType[2];
		messageTypes[0] = Muneris.MessageType.Virtual;
		messageTypes[1] = Muneris.MessageType.Social;
		Muneris.CheckMessages(messageTypes, new M2MessageDelegate());
	}
	
	
	/// <summary>
	/// Returns a random parsed banner, or a new empty dictionary when none are loaded, so it never
	/// returns null. The int overload of Random.Range excludes its upper bound, so with 3 banners
	/// the index is 0, 1 or 2.
	/// </summary>
	public Dictionary<string, string> GetAdvBanner() {
		if(advBanner != null && advBanner.Count > 0) {
			int index = UnityEngine.Random.Range(0, advBanner.Count);
			return advBanner[index];
		}		

		return new Dictionary<string,string>();
	}
	
	/// <summary>
	/// Rebuilds the banner list from the Muneris cargo string, which is read as a JSON object.
	/// </summary>
	public void LoadAdvBanner() {	
		Debug.Log("Load Banner....");
		String cargo = string.Empty;
		try {
			cargo = Muneris.GetCargo();
		} catch (Exception e) {
			Debug.LogWarning("Fail to get Envar, " + e.Message);
		}		
		
		// The list is replaced on every call, so banners from an earlier load are dropped even
		// when the new cargo is empty.
		advBanner = new List<Dictionary<string, string>>();
		if(cargo != null && cargo != string.Empty) {			
			IDictionary cargoDic = (IDictionary)MiniJSON.Json.Deserialize(cargo);
			foreach(string key in cargoDic.Keys) {
				// Only the advBanner key is read, and its value must be an object whose members
				// are banner objects.
				if(key == "advBanner") {
					IDictionary banners = (IDictionary)cargoDic[key];
					Dictionary<string, string> bannerDic = new Dictionary<string, string>();
					foreach(string bannerKey in banners.Keys) {
						// Members that are not objects are skipped silently, and objects lacking
						// url or imgUrl are logged and skipped. Members a with both keys and b
						// with only url yield one entry.
						if(banners[bannerKey] is IDictionary) {
							IDictionary banner = (IDictionary)banners[bannerKey];
							if(banner.Contains(KEY_BANNER_URL) && banner.Contains(KEY_BANNER_IMG_URL)) {
								bannerDic = new Dictionary<string, string>();
								bannerDic.Add(KEY_BANNER_URL, (string)banner[KEY_BANNER_URL]);
								bannerDic.Add(KEY_BANNER_IMG_URL, (string)banner[KEY_BANNER_IMG_URL]);
								advBanner.Add(bannerDic);
								Debug.Log("add banner id " + bannerKey + " : " + banner[KEY_BANNER_URL] + " : " + banner[KEY_BANNER_IMG_URL]);
							}
							else {
								Debug.Log("Banner id(" + bannerKey + ") url or imgUrl is missing, check envar setting");
							}
						}
					}
				}
			}
		}
					
	}
	
	public bool HasOffers() {
		return Muneris.HasOffers();
	}
	
	public void ShowOffers() {
		Debug.Log(">>>>>> M2Wrapper: ShowOffers");
		Muneris.ShowOffers(new OfferDelegate());
	}
	
	/// <summary>
	/// Requests the main banner placement aligned to the top, with callbacks that only log.
	/// </summary>
	public void LoadBannerAds()
	{
		Muneris.LoadAds("main", new M2AdDelegate(), Muneris.AdAlignment.Top);
	}	
	
	public void HideBannerAds()
	{
		Muneris.CloseAds();
	}
	
	/// <summary>
	/// Requests the featured takeover; M2TakeoverDelegate decides whether it appears.
	/// </summary>
	public void LoadFeaturedAds()
	{		
		Muneris.LoadTakeover("featured", new M2TakeoverDelegate());
	}
	
	public void ShowMoreApps() {
		Muneris.ShowMoreApps();
	}
	
	public void ShowCustomerSupport() {
		Muneris.ShowCustomerSupport();
	}
	
	/// <summary>
	/// Gems and coins are passed with opposite signs at 100 coins per gem, so 3 gems passes 3 for
	/// gems and -300 for coins.
	/// </summary>
	public void TransferGemToCookie(int gemNum) {
		Manager.UpgradeManager.Purchase(BuyUnit.Gems, gemNum);
		Manager.UpgradeManager.Purchase(BuyUnit.Coins, -(gemNum * 100));
	}
		
	/// <summary>
	/// Shows a loading popup and keeps it in loadingPopup for the result handlers before sending
	/// the purchase request.
	/// </summary>
	public void PurchasePackage(string packageKey) {
		Localization localization = Localization.instance;
		Hashtable attributeMap = new Hashtable();
		attributeMap.Add("Message", localization.Get("txt_LoadingIAP"));
		attributeMap.Add("Title", " ");
		Definition def = new Definition(((int)PopupType.Loading).ToString());
		def.AttributeMap = attributeMap;
		loadingPopup = (MessagePopup)Manager.PopupManager.ShowPopup(null, def);
        // Points Muneris events at this object before the request, so the result reaches the
        // onPurchase handlers here.
        munerisInstance.eventMessageTarget = this.gameObject;
		Muneris.RequestPurchase(packageKey);
	}
	
	/// <summary>
	/// Closes the loading popup, credits the package, logs an analytics event and then tells the
	/// player.
	/// </summary>
	public void onPurchaseSucceeded(string itemName) {
		Debug.Log(">>>> onPurchaseSucceeded: " + itemName);
		// When the popup reference is missing, any loading popup is force-hidden by type instead;
		// the failure and cancel handlers do the same.
		if(loadingPopup != null) {
			Manager.PopupManager.HidePopup(loadingPopup.showTicket);
		}
		else {
			Manager.PopupManager.ForceHidePopup(PopupType.Loading);
		}
		// The item name is the package's internal key. Its definition must carry unitType, a
		// BuyUnit member name, and an integer quantity, or the parses throw and nothing is
		// credited.
		Definition def = Manager.PackageConfig.GetDefinitionByInternalKey(itemName);	
		
		BuyUnit unitType = (BuyUnit)Enum.Parse(typeof(BuyUnit), def.GetAttributeValue("unitType"));
		int quantity = int.Parse(def.GetAttributeValue("quantity"));
		
		// The quantity is credited negated, the same sign GetCredits uses.
		Manager.UpgradeManager.Purchase(unitType, -quantity);		
		
		// Stage is logged as dungeon-stage, so dungeon 2, stage 4 gives 2-4.
		Muneris.LogEventParams("[Shop] Buy package", new object[] {
			"ItemName", itemName,
			"Stage", Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon + "-" + Manager.UserProfileManager.GetSelectedProfile().CurrentStage
		});			
		
		Localization localization = Localization.instance;
		Hashtable attributeMap = new Hashtable();
		attributeMap.Add("Title", localization.Get("txt_IAPSuccessTitle"));
		attributeMap.Add("Message", string.Format(localization.Get("txt_IAPSuccessMsg"), quantity));
		attributeMap.Add("OKButtonLabel", localization.Get("txt_OK"));
		attributeMap.Add("PopupIcon", "icon_caution");
		Definition popupDef = new Definition(((int)PopupType.Massage).ToString());
		popupDef.AttributeMap = attributeMap;
		// On the Amazon store the popup built above is not shown. A message check runs instead,
		// and any credits it finds appear in GetCredits' own popup.
		if(Manager.CurrentStore == Enum.GetName(typeof(Manager.Store), Manager.Store.Amazon))
		{
			Manager.M2Wrapper.GetMessages();
		}
		else
		{
			Manager.PopupManager.ShowPopup(null, popupDef);
		}
	}
	
	/// <summary>
	/// After closing the loading popup, only the Google store shows a failure popup naming the
	/// item; other stores return silently.
	/// </summary>
	public void onPurchaseFailed(string itemName) {
		Debug.Log(">>>> onPurchaseFailed: " + itemName);
		if(loadingPopup != null) {
			Manager.PopupManager.HidePopup(loadingPopup.showTicket);
		}
		else {			
			Manager.PopupManager.ForceHidePopup(PopupType.Loading);
		}
		Localization localization = Localization.instance;		
		
		string msg = string.Empty;
		if(Manager.CurrentStore == Enum.GetName(typeof(Manager.Store), Manager.Store.Google))
		{
			msg = string.Format(localization.Get("txt_IAPFailedMsgGoogle"), itemName);
		}
		else
		{
			return;
		}
		
		Hashtable attributeMap = new Hashtable();
		attributeMap.Add("Title", localization.Get("txt_IAPFailedTitle"));
		attributeMap.Add("Message", msg);
		attributeMap.Add("PopupIcon", "caution_title");
		attributeMap.Add("OKButtonLabel", localization.Get("txt_OK"));
		Definition def = new Definition(((int)PopupType.Massage).ToString());
		def.AttributeMap = attributeMap;
		Manager.PopupManager.ShowPopup(null, def);
	}
	
	/// <summary>
	/// Cancellation only closes the loading popup.
	/// </summary>
	public void onPurchaseCancelled(string itemName) {
		if(loadingPopup != null) {
			Manager.PopupManager.HidePopup(loadingPopup.showTicket);
		}
		else {
			Manager.PopupManager.ForceHidePopup(PopupType.Loading);
		}
		Debug.Log(">>>> onPurchaseCancelled: " + itemName);
	}
	
	/// <summary>
	/// Listener passed to ShowOffers. Credits are applied straight from each message rather than
	/// through CachedGems, and each crediting message gets its own popup.
	/// </summary>
	private class OfferDelegate : Muneris.MessageListener, Muneris.OfferListener, Muneris.TakeoverListener {
	
		public void OnMessagesFailed (string error) {		
			Debug.LogError (error);
		}
		
		public void OnMessagesReceived (Muneris.Message[] messages) {
			if (messages.Length == 0)
				return;
			foreach (var message in messages) {
				var text = message.GetText ();
				var reason = message.GetReason ();
				var credits = message.GetCredits ();
				Debug.Log(">>> ** Muneris: OnMessagesRecived : " + credits);
				Debug.Log(">>> ** reason: " + reason );
  				if(credits > 0)
				{
					Localization localization = Localization.instance;					
					Hashtable attributeMap = new Hashtable();
					attributeMap.Add("PopupIcon", "icon_caution");
					Debug.Log ("You have received " + credits + " gems " + text + "!");					
					attributeMap.Add("Title", localization.Get("txt_Gems"));
					// Gems are credited at once with the negated count, as in GetCredits.
					Manager.UpgradeManager.Purchase(BuyUnit.Gems, -(int)credits);
					
					attributeMap.Add("Message", string.Format(localization.Get("txt_ReceivedGems"), credits));
					attributeMap.Add("OKButtonLabel", localization.Get("txt_OK"));
					// The popup definition takes the message's reason string as its identifier
					// instead of a PopupType number.
					Definition def = new Definition(reason);
					def.AttributeMap = attributeMap;
					Manager.PopupManager.ShowPopup(null, def);
				}
			}
		}

		public void DidFailedToLoadTakeover ()
		{
			Debug.LogError("Takeover load has failed");
		}
		
		public void DidFinishedLoadingTakeover ()
		{
			Debug.Log("Takeover has finished loading");
		}
		
		/// <summary>
		/// Blocks offer takeovers during play, in the upgrade menu and in the hero scenes; every
		/// other scene allows them.
		/// </summary>
		public bool ShouldShowTakeover ()
		{
			if(Manager.SceneManager.CurrentScene == Scene.PlayGame
				|| Manager.SceneManager.CurrentScene == Scene.UpgradeMenu
				|| Manager.SceneManager.CurrentScene == Scene.OP_Hero1
				|| Manager.SceneManager.CurrentScene == Scene.OP_Hero2
				|| Manager.SceneManager.CurrentScene == Scene.OP_Hero3)
			{
				return false;
			}
			return true;
		}
		
		public void OnDismissTakeover ()
		{
			Debug.Log("Takeover has been dismissed");
		}
	}
	

	
	/// <summary>
	/// Banner callbacks, each of which only logs.
	/// </summary>
	private class M2AdDelegate : Muneris.AdListener {
		public void OnBannerClosed ()
		{
			Debug.Log("Banner closed");
		}
		
		public void OnBannerFailed (string error)
		{
			Debug.LogError("Banner ad failed to load: " + error);
		}
		
		public void OnBannerLoaded ()
		{
			Debug.Log("Banner loaded");
		}
		
		
	}
	
	private class M2TakeoverDelegate : Muneris.TakeoverListener {		
		public void DidFailedToLoadTakeover ()
		{
			Debug.LogError("Takeover load has failed");
		}
		
		public void DidFinishedLoadingTakeover ()
		{
			Debug.Log("Takeover has finished loading");		
		}
		
		/// <summary>
		/// Allows only the first takeover while isShowedTakeover is false, so two resumes that both
		/// pass the random check show one takeover.
		/// </summary>
		public bool ShouldShowTakeover ()
		{						
			if(!M2Wrapper.isShowedTakeover)
			{
				M2Wrapper.isShowedTakeover = true;
				return true;
			}
			return false;
		}
		
		public void OnDismissTakeover ()
		{
			Debug.Log("Takeover has been dismissed");
		}
		
	}

	
	/// <summary>
	/// Listener used by GetMessages and CheckMessages. It sums positive credits into CachedGems,
	/// keeps the last crediting reason as CachedMsg, then calls GetCredits once to pay the total.
	/// </summary>
	private class M2MessageDelegate : Muneris.MessageListener {
		public void OnMessagesFailed (string error)
		{
			Debug.LogError(error);			
		}
		
		public void OnMessagesReceived (Muneris.Message[] messages)
		{			
			Debug.Log(">>> Muneris: OnMessagesRecived : " + messages.Length);
			// An empty batch returns before GetCredits, so nothing is paid out.
			if (messages.Length == 0)
				return;
			foreach (var message in messages) {
				var text = message.GetText ();
				var reason = message.GetReason ();
				var credits = message.GetCredits ();
				Debug.Log ("You have received " + credits + " | " + reason + "!");
				// Messages with 5 and 10 credits raise the cache by 15 and lead to one popup for
				// 15.
				if(credits > 0)
				{
					Manager.UserProfileManager.CachedMsg = reason;
					Manager.UserProfileManager.CachedGems += (int)credits;
				}				
			}
			Manager.M2Wrapper.GetCredits();
		}
	}
}

// Stand-in for the Muneris SDK (ads, messages, in-app purchase): purchases answer unpaid, messages and cargo come only from tests, the rest is recorded.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Muneris : MonoBehaviour
{
	public enum MessageType { Virtual, Social }

	public enum AdAlignment { Top }

	public interface MessageListener
	{
		void OnMessagesFailed(string error);
		void OnMessagesReceived(Message[] messages);
	}

	public interface OfferListener
	{
	}

	public interface TakeoverListener
	{
		void DidFailedToLoadTakeover();
		void DidFinishedLoadingTakeover();
		bool ShouldShowTakeover();
		void OnDismissTakeover();
	}

	public interface AdListener
	{
		void OnBannerClosed();
		void OnBannerFailed(string error);
		void OnBannerLoaded();
	}

	public class Message
	{
		readonly string text, reason;
		readonly int credits;

		internal Message(string text, string reason, int credits)
		{
			this.text = text;
			this.reason = reason;
			this.credits = credits;
		}

		public string GetText() { return text; }
		public string GetReason() { return reason; }
		public int GetCredits() { return credits; }
	}

	// The object the SDK sends its purchase answers to by name (onPurchaseSucceeded/Failed(item)).
	public GameObject eventMessageTarget;

	// The cargo (the service's settings text, JSON); empty unless a test sets it.
	public static string cargo = string.Empty;
	// What the game asked of the service that has no answer here (ads, takeover, offers, more apps, support, actions, events).
	public static readonly List<string> requests = new List<string>();

	static Muneris instance;
	static readonly List<Message> queuedMessages = new List<Message>();
	static int paidPurchases;

	// Test side: a message the next CheckMessages delivers.
	public static void QueueMessage(string text, string reason, int credits)
	{
		queuedMessages.Add(new Message(text, reason, credits));
	}

	// Test side: the next purchase is paid (answers onPurchaseSucceeded); every other purchase answers unpaid.
	public static void PayNextPurchase()
	{
		paidPurchases++;
	}

	void Awake()
	{
		instance = this;
	}

	public static void RequestPurchase(string item)
	{
		bool paid = paidPurchases > 0;
		if (paid) paidPurchases--;
		instance.eventMessageTarget.SendMessage(paid ? "onPurchaseSucceeded" : "onPurchaseFailed", item);
	}

	// The SDK answers over the network: the queued messages arrive on the next frame.
	public static void CheckMessages(MessageType[] types, MessageListener listener)
	{
		instance.StartCoroutine(DeliverMessages(listener));
	}

	static IEnumerator DeliverMessages(MessageListener listener)
	{
		yield return null;
		Message[] messages = queuedMessages.ToArray();
		queuedMessages.Clear();
		listener.OnMessagesReceived(messages);
	}

	public static string GetCargo()
	{
		return cargo;
	}

	public static bool HasOffers()
	{
		return false;
	}

	public static void ShowOffers(OfferListener listener)
	{
		requests.Add("ShowOffers");
	}

	public static void LoadAds(string zone, AdListener listener, AdAlignment alignment)
	{
		requests.Add("LoadAds " + zone + " " + alignment);
	}

	public static void CloseAds()
	{
		requests.Add("CloseAds");
	}

	public static void LoadTakeover(string zone, TakeoverListener listener)
	{
		requests.Add("LoadTakeover " + zone);
	}

	public static void ShowMoreApps()
	{
		requests.Add("ShowMoreApps");
	}

	public static void ShowCustomerSupport()
	{
		requests.Add("ShowCustomerSupport");
	}

	public static void CompleteAction(string actionName)
	{
		requests.Add("CompleteAction " + actionName);
	}

	public static void LogEventParams(string eventName, params object[] args)
	{
		requests.Add("LogEventParams " + eventName + " " + string.Join(" ", args));
	}
}

/*
 * Fills one shop entry from the package definition looked up by its key: unit type, icon, quantity
 * and price. It also wires up the purchase button. A purchase click asks the store wrapper to buy
 * the package when the device is online, and otherwise shows a connection-error popup. In both
 * cases the bounce scale tween is restarted.
 */
using System;
using UnityEngine;

public class ShopPackage : MonoBehaviour
{
    private BuyUnit unitType = BuyUnit.Gems;

    private string packageKey = string.Empty;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel qtyLabel;

    [SerializeField]
    private UILabel priceLabel;

    [SerializeField]
    private UIButtonEventDispatcher purchaseBtn;

	private TweenScaleWithBounce tweenScale;
	
    public void SetupPackage(string key)
	{
		packageKey = key;
		
		Definition def = Manager.PackageConfig.GetDefinitionByInternalKey(packageKey);
		
		// The purchase handler is attached here, so clicks do nothing until SetupPackage has run.
		purchaseBtn.ReleaseHandler += onClickPurchase;

        // Enum.Parse throws if the unitType attribute does not exactly name a BuyUnit member,
        // since the match is case-sensitive.
        unitType = (BuyUnit)Enum.Parse(typeof(BuyUnit), def.GetAttributeValue("unitType"));
        icon.spriteName = def.GetAttributeValue("icon");
        icon.MakePixelPerfect();
        qtyLabel.text = def.GetAttributeValue("quantity");
        priceLabel.text = def.GetAttributeValue("price");

		// onClickPurchase resets and enables this tween, so it must be present on the same
		// GameObject.
		tweenScale = GetComponent<TweenScaleWithBounce>();
	}
	
	public void onClickPurchase(GameObject sender)
	{
		Debug.Log("onClickPurchase");
		if(Manager.NetworkEventManager.IsConnectedToInternet()) 
		{
			Manager.M2Wrapper.PurchasePackage(packageKey);
		} else {
			Localization loc = Localization.instance;
			System.Collections.Hashtable at = new System.Collections.Hashtable();
			at.Add("PopupIcon", "caution_title");
			at.Add("Title", loc.Get("txt_ConnectionError"));
			at.Add("Message", loc.Get("txt_NoInternetAccessError"));
			at.Add("OKButtonLabel", loc.Get("txt_OK"));
			
	        string txt = 1.ToString();
	        Definition def = new Definition(txt);
			def.AttributeMap = at;		
			Manager.PopupManager.ShowPopup(null, def);
		}		
		
		tweenScale.Reset();
		tweenScale.enabled = true;
	}
}

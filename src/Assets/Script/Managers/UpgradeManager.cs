using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
	public int Purchase(BuyUnit unit, int price)
	{
		throw new System.NotImplementedException();
	}

	public bool Upgrade(PurchaseType type, Configuration config, string key)
	{
		throw new System.NotImplementedException();
	}

	public bool AutoUnlock(PurchaseType type, Configuration config, Definition def)
	{
		throw new System.NotImplementedException();
	}

	public int NextUnlockLevel(PurchaseType type, Definition def)
	{
		throw new System.NotImplementedException();
	}
}

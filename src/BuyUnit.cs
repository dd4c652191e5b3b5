/// <summary>
/// The currency a purchase is paid in: Coins is 0 and Gems is 1.
/// </summary>
public enum BuyUnit{
	Coins,Gems
}

/// <summary>
/// Item categories from Basic 0 to BeforeGame 3, followed by AllItemType at 4.
/// </summary>
public enum ItemType{
	Basic, Currency, InGame, BeforeGame, AllItemType
}
